/*
 * Moves a note's RectTransform through two Vector2 tweens, one for relative nudges and one for
 * absolute scrolls, both writing to anchoredPosition. It can also swap the note's background
 * sprite or toggle its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EvlaLor {
    public class NoteView : MonoBehaviour {
        public RectTransform rectTransform {
            get { return (RectTransform) transform; }
        }

        public LayoutElement layoutElement {
            get { return gameObject.GetComponent<LayoutElement>(); }
        }

        public Image image {
            get { return gameObject.GetComponent<Image>(); }
        }

        public Vector2Tween tween = new Vector2Tween();
        public Vector2Tween tweenPosition = new Vector2Tween();

        private void Awake() {
            tween.OnChange += OnChange;
            tweenPosition.OnChange += OnChange;
        }

        /// <summary>
        /// Skipped when Main reports IsMurk. Index 3 loads Resources path Sprites/notes/3. A
        /// missing asset yields null, which clears overrideSprite so the Image falls back to its
        /// own sprite.
        /// </summary>
        public void setNoteBackground(int bgIndex) {
            if (Main.Instance.IsMurk) return;
            string path = "Sprites/notes/" + bgIndex.ToString();
            image.overrideSprite = Resources.Load<Sprite>(path);
        }

        private void OnChange(Vector2 currentValue) {
            rectTransform.anchoredPosition = currentValue;
        }

        /// <summary>
        /// Relative move: with y 120, a note at 40 eases to 160.
        /// </summary>
        public void ChangePosition(float y, float time = GlobalConstants.TIME_NOTE_ADJUST_POS) {
            Vector2 targetValue = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + y);
            tweenPosition.Tween(rectTransform.anchoredPosition, targetValue, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// Absolute move: y is the target position itself.
        /// </summary>
        public void ScrollToPosition(float y, float time = GlobalConstants.TIME_NOTE_SCROLL_TO) {
            Vector2 targetValue = new Vector2(rectTransform.anchoredPosition.x, y);
            tween.Tween(rectTransform.anchoredPosition, targetValue, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// When both tweens run in one frame, tweenPosition is stepped last, so its value is what
        /// remains in anchoredPosition.
        /// </summary>
        private void Update() {
            if (tween.tweening) {
                tween.Loop();
            }

            if (tweenPosition.tweening) {
                tweenPosition.Loop();
            }
        }

        public void Show() {
            this.gameObject.SetActive(true);
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }
    }
}
