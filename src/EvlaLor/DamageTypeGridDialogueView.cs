/*
 * A dialogue panel inside the damage type grid overlay. It starts transparent, and two tweens
 * advanced in Update drive its fade and its vertical slide. Whenever the position tween is idle,
 * the panel is snapped back to the origin. The close button and Escape both go through the parent
 * grid view, which also raises its hide event.
 */
using RengeGames;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class DamageTypeGridDialogueView : MonoBehaviour
    {
        public FloatTween alphaTween = new FloatTween();
        public Vector2Tween positionTween = new Vector2Tween();

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public CanvasGroup canvasGroup
        {
            get { return this.gameObject.GetComponent<CanvasGroup>(); }
        }

        DamageTypeGridView _damageTypeGridView
        {
            get { return gameObject.GetComponentInParent<DamageTypeGridView>(); }
        }

        void OnChangeAlphaTween(float currentValue)
        {
            this.canvasGroup.alpha = currentValue;
        }

        void OnChange(Vector2 currentValue)
        {
            rectTransform.anchoredPosition = currentValue;
        }

        void Awake()
        {
            alphaTween.OnChange += OnChangeAlphaTween;
            positionTween.OnChange += OnChange;
            // Starts transparent, so the panel stays invisible until the parent's Show fades it
            // in.
            Hide();
        }

        void Update()
        {
            this.alphaTween.Loop();
            this.positionTween.Loop();

            // After a slide ends, this returns the panel to the origin, including after SlideTop
            // has moved it 200 units up.
            if (!this.positionTween.tweening
                && this.rectTransform.anchoredPosition != new Vector2(0, 0))
            {
                ResetPosition();
            }

            // Only while the parent counts it visible, so Escape during the fade-out does nothing.
            // Closing goes through the parent so the overlay and the hide event update too.
            if (Input.GetKeyDown(KeyCode.Escape) && _damageTypeGridView.isVisible)
            {
                _damageTypeGridView.Hide();
            }
        }

        /// <summary>
        /// Fades from the current alpha, so interrupting a running fade causes no jump.
        /// </summary>
        public void FadeIn(float time = 0.4f)
        {
            this.alphaTween.Tween(this.canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void FadeOut()
        {
            this.alphaTween.Tween(this.canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// From (0,0), this tweens from (0,200) down to (0,0), so the panel drops in from above.
        /// </summary>
        public void SlideBottom()
        {
            float time = .5f;
            Vector2 finalPosition = new Vector2(this.rectTransform.anchoredPosition.x, this.rectTransform.anchoredPosition.y + 200);
            this.positionTween.Tween(finalPosition, this.rectTransform.anchoredPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// From (0,0), this tweens to (0,200), and Update snaps the panel back once the tween ends.
        /// The 0.2 s FadeOut finishes before this 0.5 s slide.
        /// </summary>
        public void SlideTop()
        {
            float time = .5f;
            Vector2 finalPosition = new Vector2(this.rectTransform.anchoredPosition.x, this.rectTransform.anchoredPosition.y + 200);
            this.positionTween.Tween(this.rectTransform.anchoredPosition, finalPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void Show()
        {
            this.canvasGroup.alpha = 1;
        }

        public void Hide()
        {
            this.canvasGroup.alpha = 0;
        }

        /// <summary>
        /// Any alpha above zero counts as shown, including partway through a fade.
        /// </summary>
        public bool IsShown()
        {
            return this.canvasGroup.alpha > 0;
        }

        /// <summary>
        /// The parent polls this to know when the close animation is over before it zeroes its own
        /// alpha.
        /// </summary>
        public bool IsAnimating()
        {
            return this.positionTween.tweening || this.alphaTween.tweening;
        }

        public void ResetPosition()
        {
            this.rectTransform.anchoredPosition = new Vector2(0, 0);
        }

        public void OnCloseButtonClick()
        {
            SoundController.Instance.PlayButtonSound();
            _damageTypeGridView.Hide();
        }
    }
}
