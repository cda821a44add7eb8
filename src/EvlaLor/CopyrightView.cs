using UnityEngine;

namespace EvlaLor
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CopyrightView : MonoBehaviour
    {
        public FloatTween alphaTween = new FloatTween();

        public CanvasGroup canvasGroup
        {
            get
            {
                return this.gameObject.GetComponent<CanvasGroup>();
            }
        }

        /// <summary>
        /// Covers this object and its active descendants only.
        /// </summary>
        public void AdjustFont()
        {
            var allObjects = this.gameObject.GetComponentsInChildren<Transform>();
            for (var i = 0; i < allObjects.Length; i++)
            {
                if (allObjects[i].gameObject.GetComponent<UnityEngine.UI.Text>() != null)
                {
                    FontHelper.AdjustFontStyle(allObjects[i].gameObject.GetComponent<UnityEngine.UI.Text>(), FontHelper.FONT_CRIMSON_REGULAR);
                }
            }
        }


        /// <summary>
        /// Instant change; an alpha tween that is still running overwrites it on the next Update.
        /// </summary>
        public void Show()
        {
            this.canvasGroup.alpha = 1;
        }

        public void Hide()
        {
            this.canvasGroup.alpha = 0;
        }

        void Awake()
        {
            this.alphaTween.OnChange += OnChangeAlphaTween;
        }

        void OnChangeAlphaTween(float currentValue)
        {
            canvasGroup.alpha = currentValue;
        }

        void Update()
        {
            this.alphaTween.Loop();
        }

        /// <summary>
        /// Fades from the current alpha, taking 0.4 s to fade in and 0.2 s to fade out.
        /// </summary>
        public void FadeIn()
        {
            this.alphaTween.Tween(canvasGroup.alpha, 1, 0.4f, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void FadeOut()
        {
            this.alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }
    }
}
