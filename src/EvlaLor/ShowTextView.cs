/*
 * Shows a panel whenever the StoryController's GameContainerView is not visible and hides it when
 * that view is visible, checking every frame in Update. Appearing slides it in from 50 units left
 * of its resting position while fading in over 0.4 seconds. Hiding slides it 50 units left while
 * fading out over 0.2 seconds. Start records the resting position, and the panel snaps back there
 * once no position tween runs. The private _isVisible flag is set at once by each show or hide
 * call, which stops Update from restarting an animation already under way.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class ShowTextView : MonoBehaviour
    {
        private bool _isVisible;
        public FloatTween alphaTween = new FloatTween();
        public Vector2Tween positionTween = new Vector2Tween();
        /// <summary>
        /// Resting anchored position recorded in Start; ResetPosition and the snap-back in Update
        /// return the panel here.
        /// </summary>
        private Vector2 initOnScreenPosition = new Vector2(0f, 0f);

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public CanvasGroup canvasGroup { get { return GetComponent<CanvasGroup>(); } }


        void Awake ()
        {
            alphaTween.OnChange += OnChangeAlphaTween;
            positionTween.OnChange += OnChange;
            Hide();
        }

        void OnChangeAlphaTween (float currentValue)
        {
            canvasGroup.alpha = currentValue;
        }
        void OnChange (Vector2 currentValue) 
        {
            rectTransform.anchoredPosition = currentValue;
        }

        void Start() {
            this.initOnScreenPosition = this.rectTransform.anchoredPosition;
        }

        void Update ()
        {
            alphaTween.Loop();
            positionTween.Loop();
            // After SlideTop ends 50 units left, the panel jumps back to its resting spot on the
            // next frame; the 0.2-second fade finishes well before the 0.5-second slide, so it
            // returns already faded out.
            if (!positionTween.tweening && this.rectTransform.anchoredPosition != initOnScreenPosition) {
                this.ResetPosition();
            }
            if (!StoryController.Instance.GameContainerView.isVisible) {
                if (this._isVisible) {
                    // do nothing
                } else {
                    this.SlideBottom();
                    this.FadeIn(0.4f);
                }
            } else {
                if (this._isVisible) {
                    this.SlideTop();
                    this.FadeOut();
                } else {
                    // do nothing
                }
            }
        }

        public void FadeIn (float time = 0.4f)
        {
            this._isVisible = true;
            alphaTween.Tween(canvasGroup.alpha, 1f, time, AnimationCurve.EaseInOut(0,0,1,1));
        }

        public void FadeOut ()
        {
            this._isVisible = false;
            alphaTween.Tween(canvasGroup.alpha, 0f, 0.2f, AnimationCurve.EaseInOut(0,0,1,1));
        }

        public void SlideBottom() {
            var animationTime = 0.5f;
            Vector2 pos = new Vector2(rectTransform.anchoredPosition.x - 50f, rectTransform.anchoredPosition.y);
            positionTween.Tween(pos, rectTransform.anchoredPosition, animationTime, AnimationCurve.EaseInOut(0,0,1,1));
        }

        public void SlideTop() {
            var animationTime = 0.5f;
            Vector2 pos = new Vector2(rectTransform.anchoredPosition.x - 50f, rectTransform.anchoredPosition.y);
            positionTween.Tween(rectTransform.anchoredPosition, pos, animationTime, AnimationCurve.EaseInOut(0,0,1,1));
        }

        public void Show ()
        {
            this._isVisible = true;
            canvasGroup.alpha = 1f;
        }

        public void Hide ()
        {
            this._isVisible = false;
            canvasGroup.alpha = 0f;
        }

        public bool IsShown() {
            // Reads alpha rather than _isVisible, so a panel in the middle of fading out still
            // counts as shown until alpha reaches zero.
            return canvasGroup.alpha > 0f;
        }

        public bool IsAnimating() {
            return this.positionTween.tweening || this.alphaTween.tweening;
        }

        public void ResetPosition() {
            // resets tween in anchor, not for tweens in alpha
            rectTransform.anchoredPosition = this.initOnScreenPosition;
        }

        public void OnClickPlayerDetailsUIBar() {
            StoryController.Instance.ActionBarView.OnCenterButtonClick();
        }

        public void OnPointerEnter(GameObject uiObject)
        {
            // No tooltip opens while the panel slides, so a pointer crossing a moving panel
            // triggers nothing.
            if (positionTween.tweening)
                return;
            StoryController.Instance.GetComponent<UITooltipController>().OnPointerEnter(uiObject);
        }

        public void OnPointerExit()
        {
            StoryController.Instance.GetComponent<UITooltipController>().OnPointerExit();
        }
    } // class
} // namespace
