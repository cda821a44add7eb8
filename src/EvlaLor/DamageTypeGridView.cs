/*
 * A full-screen overlay that hosts the damage type dialogue. Show restyles fonts, marks the
 * overlay visible, dims the backdrop and starts the dialogue's fade and slide in. Hide reverses
 * those steps and raises OnDmgGridHide. The overlay's own canvas group stays at alpha 1 during the
 * close animation, and Update zeroes it only after the dialogue stops animating.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class DamageTypeGridView : MonoBehaviour
    {
        public UnityEngine.UI.Image overlay
        {
            get { return this.gameObject.GetComponent<Image>(); }
        }

        public CanvasGroup canvasGroup
        {
            get { return this.gameObject.GetComponent<CanvasGroup>(); }
        }

        public DamageTypeGridDialogueView damageTypeDialogueView;
        public delegate void OnDamageTypeGridDelegate();
        public event OnDamageTypeGridDelegate OnDmgGridHide;
        /// <summary>
        /// Read by the dialogue's Escape handling, and false here stops Update's alpha reset from
        /// firing too early.
        /// </summary>
        public bool isVisible = false;

        void OnEnable()
        {
            // Moving to the last sibling draws the overlay above its siblings each time it is
            // enabled.
            base.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Runs on every Show; legacy Text gets the Crimson bold style, and size 18 when
        /// fontStyleValue is 1.
        /// </summary>
        void Init()
        {
            var allObjects = this.gameObject.GetComponentsInChildren<Transform>();
            for (var i = 0; i < allObjects.Length; i++)
            {
                if (allObjects[i].gameObject.GetComponent<Text>() != null)
                {
                    FontHelper.AdjustFontStyle(allObjects[i].gameObject.GetComponent<Text>(), FontHelper.FONT_CRIMSON_BOLD);
                    if (Main.Instance.GlobalSettings.fontStyleValue == 1)
                    {
                        allObjects[i].gameObject.GetComponent<Text>().fontSize = 18;
                    }
                }
            }
        }

        public void Show()
        {
            Init();
            this.isVisible = true;
            this.canvasGroup.alpha = 1;
            // Keeps the RGB values and sets alpha to 0.5, which dims what lies behind the overlay.
            this.overlay.color = new Color(this.overlay.color.r, this.overlay.color.g, this.overlay.color.b, 0.5f);
            this.damageTypeDialogueView.FadeIn();
            this.damageTypeDialogueView.SlideBottom();
        }

        public void Hide()
        {
            this.isVisible = false;
            this.overlay.color = new Color(this.overlay.color.r, this.overlay.color.g, this.overlay.color.b, 0f);
            this.damageTypeDialogueView.FadeOut();
            this.damageTypeDialogueView.SlideTop();
            // The check is needed because an event with no subscribers is null.
            if (OnDmgGridHide != null)
            {
                OnDmgGridHide();
            }
        }

        void Update()
        {
            // Waits for both the hidden state and the end of the dialogue's animation, so the fade
            // and slide stay visible until they complete.
            if (!this.isVisible
                && !this.damageTypeDialogueView.IsAnimating()
                && this.canvasGroup.alpha != 0
            )
            {
                this.canvasGroup.alpha = 0;
            }
        }
    }
}
