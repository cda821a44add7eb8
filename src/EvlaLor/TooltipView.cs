/*
 * Shows a tooltip with an icon, a title and a body that follows the mouse pointer while its alpha
 * is above zero. Awake connects a tween to the canvas group alpha and starts the tooltip hidden,
 * and Update advances the tween each frame. Positioning goes through StoryController's canvas and
 * UI camera, which must exist while the tooltip is visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
	[RequireComponent(typeof(CanvasGroup))]
	public class TooltipView : MonoBehaviour
	{
		public Image icon;
		
		public Text title;
		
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
		
		
		// Use this for initialization
		void Awake ()
		{
			alphaTween.OnChange += OnChangeAlphaTween;
			
			// Starts fully transparent so no tooltip appears until it is faded in or shown.
			Hide();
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
			
			// The tooltip follows the pointer during fades as well, because any alpha above zero
			// counts.
			if (canvasGroup.alpha != 0) {			
				Vector2 localPoint;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(StoryController.Instance.canvasTransform as RectTransform, Input.mousePosition, StoryController.Instance.UICamera, out localPoint);
				
				// Converts the pointer to canvas-local space and places the rect's center half its
				// width plus 60 to the right and half its height plus 60 below. For example, a 200
				// by 100 tooltip with the pointer at (0, 0) is centered at (160, -110).
				transform.position = StoryController.Instance.canvasTransform.TransformPoint(localPoint.x + (rectTransform.rect.width/2) + 60, localPoint.y - (rectTransform.rect.height/2) - 60, 0);
			}
		}
		
		public void AdjustFont() {
			Transform[] children = this.gameObject.GetComponentsInChildren<Transform>();
		
			// Every legacy Text in the hierarchy, including one on this object, gets the Arial
			// style.
			for(int i = 0; i < children.Length; i++) {
				if(children[i].gameObject.GetComponent<Text>() != null) {
					FontHelper.AdjustFontStyle(children[i].gameObject.GetComponent<Text>(),FontHelper.FONT_ARIAL);
				}
			}
		}
		
		public void FadeIn(float time = 0.1F)
		{
			alphaTween.Tween(canvasGroup.alpha, 1F, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
			
			// Moving to the last sibling draws the tooltip above the other children of its parent.
			transform.SetAsLastSibling();
		}
		
		public void FadeOut()
		{
			alphaTween.Tween(canvasGroup.alpha, 0F, 0.1F, AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
	}
}
