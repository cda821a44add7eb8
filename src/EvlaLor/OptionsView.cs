/*
 * Full-screen options overlay wrapping an OptionsDialogueView. Show makes the group opaque, sets
 * the overlay Image to half alpha and starts the dialog's fade-in and slide-in. Hide clears the
 * overlay, starts the reverse animations and raises OnOptionsHide. Hide does not zero the group's
 * own alpha; Update does that once the dialog has stopped animating, so the fade-out stays
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace EvlaLor {
    [RequireComponent(typeof(CanvasGroup))]
    public class OptionsView : MonoBehaviour {
        public Image overlay {
            get { return gameObject.GetComponent<Image>(); }
        }

        public CanvasGroup canvasGroup {
            get { return gameObject.GetComponent<CanvasGroup>(); }
        }

        public bool isVisible;
        public OptionsDialogueView optionsDialogueView;

        public event OnOptionsHideDelegate OnOptionsHide;
        public delegate void OnOptionsHideDelegate();

        /// <summary>
        /// Moved to last sibling on enable so it draws over its siblings.
        /// </summary>
        private void OnEnable() {
            transform.SetAsLastSibling();
        }

        public void Show() {
            isVisible = true;
            canvasGroup.alpha = 1;
            overlay.color = new Color(overlay.color.r, overlay.color.g, overlay.color.b, 0.5f);

            optionsDialogueView.AdjustFont();
            optionsDialogueView.FadeIn();
            optionsDialogueView.SlideRight();
        }

        public void Hide() {
            isVisible = false;
            overlay.color = new Color(overlay.color.r, overlay.color.g, overlay.color.b, 0f);

            optionsDialogueView.FadeOut();
            optionsDialogueView.SlideLeft();

            if (OnOptionsHide != null) {
                OnOptionsHide();
            }
        }

        private void Update() {
            if (!isVisible && !optionsDialogueView.IsAnimating() && canvasGroup.alpha != 0) {
                    canvasGroup.alpha = 0;
            }
        }
    }
}
