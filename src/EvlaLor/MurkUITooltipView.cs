/*
 * Shows and hides a tooltip panel through the alpha of its CanvasGroup. Show and Hide set it at
 * once, while FadeIn and FadeOut drive a FloatTween that Update steps each frame and whose
 * OnChange writes the value back. Awake starts the panel hidden, and both enabling and fading in
 * move it to the last sibling so it draws above its siblings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    [RequireComponent(typeof(CanvasGroup))]
    public class MurkUITooltipView : MonoBehaviour
    {
        public Text body;
        public Text desc;

        public FloatTween alphaTween = new FloatTween();

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public CanvasGroup canvasGroup { get { return GetComponent<CanvasGroup>(); } }
        public Transform canvasTransform { get { return GetComponentInParent<Canvas>().transform; } } 

        void Awake ()
        {
            alphaTween.OnChange += OnChangeAlphaTween;
            Hide();
        }

        public void AdjustFont()
        {
            FontHelper.AdjustFontStyle(body, FontHelper.FONT_CRIMSON_SEMIBOLD);
            FontHelper.AdjustFontStyle(desc, FontHelper.FONT_CRIMSON_SEMIBOLD);
        }

        void OnChangeAlphaTween (float currentValue)
        {
            canvasGroup.alpha = currentValue;
        }

        void OnEnable ()
        {
            this.transform.SetAsLastSibling();
        }

        public void Show ()
        {
            canvasGroup.alpha = 1f;
        }

        public void Hide ()
        {
            canvasGroup.alpha = 0f;
        }
        
        void Update ()
        {
            alphaTween.Loop();
        }

        public void FadeIn (float time = 0.1f)
        {
            // Starts from the current alpha, so a fade-in interrupting a fade-out continues from
            // the partial value rather than from zero.
            alphaTween.Tween(canvasGroup.alpha, 1f, time, AnimationCurve.EaseInOut(0,0,1,1));
            this.transform.SetAsLastSibling();
        }

        public void FadeOut ()
        {
            alphaTween.Tween(canvasGroup.alpha, 0f, 0.1f, AnimationCurve.EaseInOut(0,0,1,1));
        }
    } // class
} // namespace
