/*
 * Manages the vertically scrolling story ScrollRect. It decides whether the content overflows the
 * space left between a top offset and the choice container, clamps the content position between
 * computed bounds, and eases the content through two Vector2 tweens stepped in Update. LateUpdate
 * clamps first, then decides whether the player is near the bottom. Only when that decision
 * changes does it cross-fade the choice container and the scroll-to-bottom view on
 * StoryController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor {
    public class ScrollView : MonoBehaviour {
        public ScrollRect scrollRect {
            get { return gameObject.GetComponent<ScrollRect>(); }
        }

        public RectTransform choiceGroupContainerRect;



        public RectTransform canvasRectTransform {
            get { return GetComponentInParent<Canvas>().GetComponent<RectTransform>(); }
        }

        /// <summary>
        /// The visible area is the canvas height minus UITopOffset (100), the choice container and
        /// ChoiceContentOffset (30). A 1920 canvas with 300 of choices leaves 1490, so content of
        /// 1600 overflows.
        /// </summary>
        private bool contentLargerThanArea {
            get {
                return scrollRect.content.rect.height > canvasRectTransform.rect.height - UITopOffset - choiceGroupContainerRect.rect.height - ChoiceContentOffset;
            }
        }

        public bool ContentLargerThanArea {
            get { return contentLargerThanArea; }
        }

        public Vector2Tween tween = new Vector2Tween();
        public Vector2Tween scrollToBotoomTween = new Vector2Tween();

        public float ChoiceContentOffset = 30f;

        private float UITopOffset = 100f;

        private float minY, maxY;

        private bool showChoices;

        private void Awake() {
            tween.OnChange += OnChange;
            scrollToBotoomTween.OnChange += OnScrollToBottomChange;
        }

        private void OnChange(Vector2 currentValue) {
            scrollRect.content.anchoredPosition = currentValue;
        }

        private void OnScrollToBottomChange(Vector2 currentValue) {
            scrollRect.content.anchoredPosition = currentValue;
        }

        /// <summary>
        /// Collapses the content height to 0 and moves the content back to the origin.
        /// </summary>
        public void ResetContent() {
            scrollRect.content.sizeDelta = new Vector2(scrollRect.content.sizeDelta.x, 0f);
            scrollRect.content.anchoredPosition = new Vector2(0f, 0f);
        }

        /// <summary>
        /// Scrolling is enabled only when the content overflows. Until StoryContainerController
        /// reports the notes animation complete, the method returns early without clamping and
        /// leaves minY and maxY at their last values.
        /// </summary>
        private void ClampScrollRect() {
            scrollRect.vertical = contentLargerThanArea;

            if (!GetComponentInChildren<StoryContainerController>().isNotesAnimationCompleted) {
                return;
            }

            if (contentLargerThanArea) {
                // Content 2400 on a 1920 canvas gives a half-difference of 240. minY is then -340,
                // and with 300 of choices maxY is 240+300+30 = 570.
                minY = -(scrollRect.content.rect.height - canvasRectTransform.rect.height) / 2f - UITopOffset;
                maxY = (scrollRect.content.rect.height - canvasRectTransform.rect.height) / 2f + choiceGroupContainerRect.rect.height + ChoiceContentOffset;

                float clampedY = Mathf.Clamp(scrollRect.content.anchoredPosition.y, minY, maxY);
                scrollRect.content.anchoredPosition = new Vector2(scrollRect.content.anchoredPosition.x, clampedY);


                // Velocity pushing past a bound is zeroed so inertia does not keep pressing
                // against the clamp.
                if (scrollRect.content.anchoredPosition.y >= maxY && scrollRect.velocity.y > 0f) {
                    scrollRect.velocity = new Vector2(scrollRect.velocity.x, 0f);
                } else if (scrollRect.content.anchoredPosition.y <= minY && scrollRect.velocity.y < 0f) {
                    scrollRect.velocity = new Vector2(scrollRect.velocity.x, 0f);
                }

            }
        }

        private void LateUpdate() {
            ClampScrollRect();
            // This local shadows the field. Choices show when the content is within
            // ChoiceContentOffset of maxY (above 540 in the example), while a tween runs, or when
            // nothing overflows. Before the first clamp, maxY is 0.
            bool showChoices = maxY - ChoiceContentOffset < scrollRect.content.anchoredPosition.y || tween.tweening || !contentLargerThanArea;

            // Comparing with the stored flag fires the fades only when the decision changes, not
            // every frame.
            if (this.showChoices != showChoices) {
                this.showChoices = showChoices;
                if (this.showChoices) {
                    StoryController.Instance.choiceContainerView.FadeIn();
                    StoryController.Instance.scrollToBottomView.FadeOut();
                } else {
                    StoryController.Instance.choiceContainerView.FadeOut();
                    StoryController.Instance.scrollToBottomView.FadeIn();
                }
            }
        }

        /// <summary>
        /// Relative scroll: y is added to the current position.
        /// </summary>
        public void ScrollToPosition(float y, float time = GlobalConstants.TIME_LIST_NOTES_ADJUST_POS) {
            Vector2 targetValue = new Vector2(scrollRect.content.anchoredPosition.x, scrollRect.content.anchoredPosition.y + y);
            tween.Tween(scrollRect.content.anchoredPosition, targetValue, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// Targets the maxY from the last clamp, so the target is only as current as that
        /// calculation.
        /// </summary>
        public void ScrollToBottom(float time = GlobalConstants.TIME_LIST_NOTES_SCROLL_TO_BOTTOM) {
            Vector2 targetValue = new Vector2(scrollRect.content.anchoredPosition.x, maxY);
            tween.Tween(scrollRect.content.anchoredPosition, targetValue, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// Uses the separate tween to move toward a fixed y of 5000 over 0.1 s. ClampScrollRect in
        /// LateUpdate caps the result at maxY once the notes animation has completed. Unlike tween,
        /// this tween does not keep the choices visible while it runs.
        /// </summary>
        public void InstaScrollToBottom() {
            Vector2 targetValue = new Vector2(scrollRect.content.anchoredPosition.x, 5000);
            scrollToBotoomTween.Tween(scrollRect.content.anchoredPosition, targetValue, 0.1f, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        private void Update() {
            if (tween.tweening) {
                tween.Loop();
            }

            if (scrollToBotoomTween.tweening) {
                scrollToBotoomTween.Loop();
            }
        }
    }
}
