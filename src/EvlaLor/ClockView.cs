/*
 * Drives a day/night strip and an hours-left label from the time value held by the
 * MurkCharacterSheetController singleton. Start subscribes AdvanceClock and ResetClock to the
 * controller's clock-change and clock-reset events. Both methods move the scroll content's
 * anchored position through a Vector2Tween whose OnChange callback writes each value back. Update
 * steps that tween and rewrites the label every frame. Each hour moves the strip 20.5 units left,
 * and a reset first jumps it 205 units right before advancing again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class ClockView : MonoBehaviour
    {
        public Text clockText;
        public ScrollRect dayNightScroll;
        public GameObject dayNightBackground;
        public Vector2Tween tween = new Vector2Tween();
        /// <summary>
        /// Hours left as last read from the controller; refreshed in Start and again every frame in
        /// Update.
        /// </summary>
        private int time;

        void Awake() 
        {
            tween.OnChange += OnChange;
        }

        void OnChange (Vector2 currentValue) 
        {
            dayNightScroll.content.anchoredPosition = currentValue;
        }

        // Start is called before the first frame update
        void Start()
        {
            (CharacterSheetController.Instance as MurkCharacterSheetController).OnTimeClockChange += AdvanceClock;
            (CharacterSheetController.Instance as MurkCharacterSheetController).OnTimeClockReset += ResetClock;
            this.time = (CharacterSheetController.Instance as MurkCharacterSheetController).Time;
            // Lines the strip up with the current time: with time 4 it advances 3 hours, 61.5
            // units left, while any time above 7 leaves it untouched.
            if (time <= 7) {
                AdvanceClock(7 - time);
            }
        }

        // Update is called once per frame
        void Update()
        {
            this.time = (CharacterSheetController.Instance as MurkCharacterSheetController).Time;
            if(tween.tweening) 
            {
                tween.Loop();
            }
            // Time 1 shows "1 Hour Left", 5 shows "5 Hours Left", 0 shows "Dawn", and negative or
            // above-7 values fall through to "Clock".
            if (time <= 7 && time > 0) 
            {
                var plural = time == 1 ? " Hour Left" : " Hours Left";
                clockText.text = time + plural;
            }
            else if (time == 0) 
            {
                clockText.text = "Dawn";
            } else {
                clockText.text = "Clock";
            }
        }

        public void ResetClock(int hours) 
        {
            // A running advance is stopped first, or its next step would undo the jump.
            tween.Stop();
            // move the clock back to dawn after a short wait to make sure the images are all in the right place
            dayNightScroll.content.anchoredPosition = new Vector2(dayNightScroll.content.anchoredPosition.x + 205f, dayNightScroll.content.anchoredPosition.y);
            StartCoroutine(WaitAndMove(hours));
        }

        IEnumerator WaitAndMove(int hours)
        {
            yield return new WaitForEndOfFrame();
            AdvanceClock(hours);
        }

        public void AdvanceClock(int hours)
        {
            var shiftAmount = 20.5f;
            var animationTime = 2.5f;
            // The target is measured from the position at call time, so hours 2 moves x 41 units
            // left of wherever the strip currently sits, even in mid-animation.
            Vector2 pos = new Vector2(dayNightScroll.content.anchoredPosition.x - hours * shiftAmount, dayNightScroll.content.anchoredPosition.y);
            tween.Tween(dayNightScroll.content.anchoredPosition, pos, animationTime, AnimationCurve.EaseInOut(0,0,1,1));
        }
    }
}
