/*
 * Shows a text-only tooltip whose canvas group alpha is driven by a tween that Update advances
 * each frame. It starts hidden and moves itself above its siblings when enabled or faded in.
 * Nothing in this class positions it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
	[RequireComponent(typeof(CanvasGroup))]
	public class UITooltipView : MonoBehaviour
	{
		public Text body;
		
		public FloatTween alphaTween = new FloatTween();

		
		
		public RectTransform rectTransform
		{
			get { return (RectTransform)this.transform; }
		}
		
		public CanvasGroup canvasGroup
		{
			get { return GetComponent<CanvasGroup>(); }
		}
		
		public Transform canvasTransform {
			// Looks up the nearest parent Canvas on each access, so the view must sit under one.
			get { return GetComponentInParent<Canvas>().transform; }
		}
		
		
		// Use this for initialization
		void Awake ()
		{
			alphaTween.OnChange += OnChangeAlphaTween;
			
			// Starts fully transparent until it is shown or faded in.
			Hide();
		}
		
		public void AdjustFont() {
			FontHelper.AdjustFontStyle(body,FontHelper.FONT_CRIMSON_SEMIBOLD);
		}
		
		private void OnChangeAlphaTween(float currentValue) {
			canvasGroup.alpha = currentValue;
		}
		
		void OnEnable()
		{
			// set tips view above all the other ui elements
			this.transform.SetAsLastSibling();
		}
		
		public void Show()
		{
			canvasGroup.alpha = 1F;
		}
		
		public void Hide()
		{
			canvasGroup.alpha = 0F;
		}
		
		// Update is called once per frame
		void Update()
		{
			alphaTween.Loop();
		}
		
		public void FadeIn(float time = 0.1F)
		{
			alphaTween.Tween(canvasGroup.alpha, 1F, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
			
			// Drawing as the last sibling keeps the faded-in tooltip above the other children of
			// its parent.
			transform.SetAsLastSibling();
		}
		
		public void FadeOut()
		{
			alphaTween.Tween(canvasGroup.alpha, 0F, 0.1F, AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
	}
}
