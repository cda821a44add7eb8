/*
 * Each frame advances timer by speed times frame time and sets the graphic's alpha from pulseCurve
 * at the timer's fractional part; the default curve cycles alpha 0.5→1→0.5 every 1/speed seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class GraphicPulser : MonoBehaviour
    {
        public AnimationCurve pulseCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0.5f));
        public Graphic graphic;
        public float timer;
        public float speed = 1f;

        void Update()
        {
            timer += speed * Time.deltaTime;
            graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, pulseCurve.Evaluate(timer % 1f));
        }
    }
}
