/*
 * Shows one story choice as a button that starts transparent and non-interactable. Render fades it
 * in while sliding it up into place, and Clear fades it out. The class has no Update, so each
 * transition runs as a coroutine that advances its own tweens every frame until both finish. The
 * tween callbacks write the canvas group alpha and the anchored position.
 */
using EvlaLor;
using Ink.Runtime;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    [RequireComponent(typeof(Button))]
    [RequireComponent(typeof(CanvasGroup))]
    public class ChoiceView : MonoBehaviour
    {
        public bool isHidden = false;
        public Choice choice;
        public FloatTween alphaTween = new FloatTween();
        public Vector2Tween positionTween = new Vector2Tween();
        /// <summary>
        /// When false, FadeIn leaves the button non-interactable, so the choice can be shown but
        /// not clicked.
        /// </summary>
        public bool isInteractable = true;

        public Button button
        {
            get { return GetComponent<Button>(); }
        }

        CanvasGroup canvasGroup
        {
            get { return GetComponent<CanvasGroup>(); }
        }

        public RectTransform rectTransform
        {
            get { return this.gameObject.GetComponent<RectTransform>(); }
        }

        protected void Awake()
        {
            alphaTween.OnChange += ChangeAlphaTween;
            positionTween.OnChange += ChangePositionTween;

            // Stays off until FadeIn, so a choice cannot be clicked while it is invisible.
            button.interactable = false;
            canvasGroup.alpha = 0;
        }

        void ChangePositionTween(Vector2 currentValue)
        {
            rectTransform.anchoredPosition = currentValue;
        }

        void ChangeAlphaTween(float currentValue)
        {
            canvasGroup.alpha = currentValue;
        }

        public void Render()
        {
            StartCoroutine(FadeIn(0.5f));
        }

        public void Clear()
        {
            StartCoroutine(FadeOut(0.4f));
        }

        public IEnumerator FadeIn(float fadeTime)
        {
            this.StopCoroutine("FadeOut");

            if (isInteractable)
            {
                this.button.interactable = true;
            }

            // The alpha fade always takes 0.4 s; fadeTime applies only to the slide.
            alphaTween.Tween(canvasGroup.alpha, 1, 0.4f, AnimationCurve.EaseInOut(0, 0, 1, 1));
            // Starts offset vertically by offsetMin.y minus 20 and eases back to the current
            // position. For example, with offsetMin.y at 0 the button starts 20 units lower. The
            // steep initial tangent of 3.14 makes most of the movement happen early.
            positionTween.Tween(rectTransform.anchoredPosition + new Vector2(0, (rectTransform.offsetMin.y - 20)), rectTransform.anchoredPosition, fadeTime, new AnimationCurve(new Keyframe(0, 0, 3.14f, 3.14f), new Keyframe(1, 1, 0, 0)));

            // Yields once per frame until both tweens are idle.
            while (alphaTween.tweening || positionTween.tweening)
            {
                if (alphaTween.tweening)
                {
                    alphaTween.Loop();
                }
                if (positionTween.tweening)
                {
                    positionTween.Loop();
                }
                yield return null;
            }
        }

        public IEnumerator FadeOut(float fadeTime)
        {
            this.StopCoroutine("FadeIn");

            // Disabled at once, so the choice cannot be clicked while it fades out.
            this.button.interactable = false;
            alphaTween.Tween(canvasGroup.alpha, 0, 0.4f, AnimationCurve.EaseInOut(0, 0, 1, 1));

            // Also finishes any slide still running from FadeIn.
            while (alphaTween.tweening || positionTween.tweening)
            {
                if (alphaTween.tweening)
                {
                    alphaTween.Loop();
                }
                if (positionTween.tweening)
                {
                    positionTween.Loop();
                }
                yield return null;
            }
        }
    }
}
