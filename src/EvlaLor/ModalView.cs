/*
 * A generic modal dialog. The caller fills title and question, builds buttons from ButtonPrefab
 * inside ButtonsPanel, and shows or hides the dialog by fading the CanvasGroup alpha. Awake hooks
 * up the two tweens and hides the dialog, and Update steps the tweens each frame. isVisible flips
 * as soon as a fade starts, ahead of the alpha animation, and the OnModalShow and OnModalHide
 * events let listeners react at those moments.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace EvlaLor {
    [RequireComponent(typeof(CanvasGroup))]
    public class ModalView : MonoBehaviour {
        public RectTransform rectTransform {
            get { return (RectTransform) transform; }
        }

        public CanvasGroup canvasGroup {
            get { return gameObject.GetComponent<CanvasGroup>(); }
        }

        public TextMeshProUGUI title;
        public Text question;
        public GameObject ButtonsPanel;
        public Button ButtonPrefab;
        public bool isVisible;

        public event OnModalHideDelegate OnModalHide;
        public delegate void OnModalHideDelegate();

        public event OnModalShowDelegate OnModalShow;
        public delegate void OnModalShowDelegate();

        public FloatTween alphaTween = new FloatTween();
        public Vector2Tween positionTween = new Vector2Tween();


        /// <summary>
        /// The child count is read once and children are destroyed from the last index down.
        /// Destroy takes effect at the end of the frame, so the old buttons still exist until then.
        /// </summary>
        public void DestroyButtons() {
            int count = ButtonsPanel.transform.childCount;

            for (int i = count-1; i >= 0; i--) {
               Destroy(ButtonsPanel.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// A null text gives a button labelled Cancel. SetParent with worldPositionStays false
        /// keeps the prefab's local layout values instead of preserving its world position.
        /// </summary>
        public Button CreateModalButtonView(string text = null) {
            Button modalButtonView = Instantiate<Button>(ButtonPrefab);

            if (text == null) text = "Cancel";

            modalButtonView.GetComponentInChildren<Text>().text = text;
            modalButtonView.transform.SetParent(ButtonsPanel.transform, false);

            return modalButtonView;
        }

        /// <summary>
        /// Hide runs here so the dialog starts transparent, with isVisible false, until FadeIn or
        /// Show.
        /// </summary>
        private void Awake() {
            alphaTween.OnChange += OnChangeAlphaTween;
            positionTween.OnChange += OnChange;
            Hide();
        }

        /// <summary>
        /// Becoming the last sibling draws the modal above the other children of the same parent
        /// each time it is enabled; SetOnTopLayer repeats this on demand.
        /// </summary>
        private void OnEnable() {
            transform.SetAsLastSibling();
        }

        public void SetOnTopLayer() {
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// OnModalHide fires as the fade-out starts, not after it ends.
        /// </summary>
        public void OnCloseButtonClick() {
            FadeOut();

            if (OnModalHide != null) {
                OnModalHide();
            }
        }

        /// <summary>
        /// Text inside a Button gets FONT_CRIMSON_BOLD (GetComponentInParent also checks the object
        /// itself), and other Text gets FONT_ARIAL. Every TextMeshProUGUI gets
        /// FONT_TMP_LIBERATION_SANS. Inactive children are not visited.
        /// </summary>
        public void AdjustFont() {
            Transform[] allGameObjects = gameObject.GetComponentsInChildren<Transform>();

            for (int i = 0; i < allGameObjects.Length; i++) {
                if (allGameObjects[i].gameObject.GetComponent<Text>() != null) {
                    if (allGameObjects[i].gameObject.GetComponentInParent<Button>() != null) {
                        FontHelper.AdjustFontStyle(allGameObjects[i].gameObject.GetComponent<Text>(), FontHelper.FONT_CRIMSON_BOLD);
                    } else {
                        FontHelper.AdjustFontStyle(allGameObjects[i].gameObject.GetComponent<Text>(), FontHelper.FONT_ARIAL);
                    }
                }
                if (allGameObjects[i].gameObject.GetComponent<TextMeshProUGUI>() != null) {
                    FontHelper.AdjustTMPFontStyle(allGameObjects[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
                }
            }
        }

        public void Show() {
            canvasGroup.alpha = 1;
            isVisible = true;
        }

        public void Hide() {
            canvasGroup.alpha = 0;
            isVisible = false;
        }

        private void OnChangeAlphaTween(float currentValue) {
            canvasGroup.alpha = currentValue;
        }

        private void OnChange(Vector2 currentValue) {
            rectTransform.anchoredPosition = currentValue;
        }

        private void Update() {
            alphaTween.Loop();
            positionTween.Loop();
        }

        /// <summary>
        /// OnModalShow is raised before the tween starts, so listeners run while the alpha is still
        /// at its old value.
        /// </summary>
        public void FadeIn(float time = 0.2f) {
            if (OnModalShow != null) {
                OnModalShow();
            }
            isVisible = true;
            alphaTween.Tween(canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// isVisible goes false at once, while the alpha takes 0.2 s to reach 0.
        /// </summary>
        public void FadeOut() {
            isVisible = false;
            alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// With x at 0, SlideRight eases from -200 to 0, moving in from the left. SlideLeft below
        /// eases from 0 to -200. Both take 0.5 s.
        /// </summary>
        public void SlideRight() {
            float time = 0.5f;
            Vector2 targetValue = new Vector2(rectTransform.anchoredPosition.x - 200, rectTransform.anchoredPosition.y);
            positionTween.Tween(targetValue, rectTransform.anchoredPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void SlideLeft() {
            float time = 0.5f;
            Vector2 targetValue = new Vector2(rectTransform.anchoredPosition.x - 200, rectTransform.anchoredPosition.y);
            positionTween.Tween(rectTransform.anchoredPosition, targetValue, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }
    }
}
