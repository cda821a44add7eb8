/*
 * Shows each tutorial tip at most once by checking and setting a per-tip flag in local storage. It
 * raises the panel above its siblings, dims an overlay, and tells the dialogue to fade and slide
 * in or out. It raises show and hide events for listeners. After Hide, Update keeps the root
 * visible until the dialogue stops animating, then zeroes its alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
	[RequireComponent(typeof(CanvasGroup))]
	public class TipsView : MonoBehaviour
	{
		public TipsDialogueView tipsDialogueView;
		
		public delegate void OnTipsHideDelegate();
		public event OnTipsHideDelegate OnTipsHide;
		
		public delegate void OnTipsShowDelegate();
		public event OnTipsShowDelegate OnTipsShow;
		
		public bool isVisible;

		
		public Image overlay
		{
			get { return GetComponent<Image>(); }
		}
		
		public CanvasGroup canvasGroup
		{
			get { return GetComponent<CanvasGroup>(); }
		}
		
		void OnEnable()
		{
			// set tips view above all the other ui elements
			this.transform.SetAsLastSibling();
		}
		
		public void Show(int index) {
			
			// Indices 0 to 5 each map to one stored flag, and a flag already set to 1 suppresses
			// that tip entirely.
			if (
				(index == 0 && MonoSingleton<Main>.Instance.LocalStorage.hintMovement == 1) ||
				(index == 1 && MonoSingleton<Main>.Instance.LocalStorage.hintCombatMovement == 1) ||
				(index == 2 && MonoSingleton<Main>.Instance.LocalStorage.hintCombatEndTurn == 1) ||
				(index == 3 && MonoSingleton<Main>.Instance.LocalStorage.hintCombatAttack == 1) ||
				(index == 4 && MonoSingleton<Main>.Instance.LocalStorage.hintClickPlayer == 1) ||
				(index == 5 && MonoSingleton<Main>.Instance.LocalStorage.hintCheckpoints == 1)
			) {
				return;
			}
			
			
			if (index == 0) {
				MonoSingleton<Main>.Instance.LocalStorage.hintMovement = 1;
			} else if (index == 1) {
				MonoSingleton<Main>.Instance.LocalStorage.hintCombatMovement = 1;
			} else if (index == 2) {
				MonoSingleton<Main>.Instance.LocalStorage.hintCombatEndTurn = 1;
			} else if (index == 3) {
				MonoSingleton<Main>.Instance.LocalStorage.hintCombatAttack = 1;
			} else if (index == 4) {
				MonoSingleton<Main>.Instance.LocalStorage.hintClickPlayer = 1;
			} else if (index == 5) {
				MonoSingleton<Main>.Instance.LocalStorage.hintCheckpoints = 1;
			} else {
				// An index outside 0 to 5 sets no flag and shows tip 0's content, so such calls
				// are never suppressed.
				index = 0;
			}
			
			
			isVisible = true;
			
			// The root becomes visible at once, while the dialogue inside it fades in over 0.4
			// seconds.
			canvasGroup.alpha = 1F;
		
			// set dim overlay
			overlay.color = new Color(overlay.color.r, overlay.color.g, overlay.color.b, 0.5F);
			
			// show specific tutorial tip index
			tipsDialogueView.SetType(index);
			tipsDialogueView.AdjustFont();
			tipsDialogueView.FadeIn(0.4F);
			tipsDialogueView.SlideRight();
			
			if (OnTipsShow != null) {
				OnTipsShow.Invoke();
			}
		}
		
		/// <summary>
		/// The overlay clears immediately, but the root alpha stays until Update sees the
		/// dialogue's fade and slide finish.
		/// </summary>
		public void Hide() {
			
			isVisible = false;
			
			// set dim overlay
			overlay.color = new Color(overlay.color.r, overlay.color.g, overlay.color.b, 0);
			
			tipsDialogueView.FadeOut();
			tipsDialogueView.SlideLeft();
			
			if (OnTipsHide != null) {
				OnTipsHide.Invoke();
			}
		}
		
		void Update()
		{
			
			// Zeroes the root only once it is hidden and the dialogue is idle, so the fade-out
			// stays visible until it ends.
			if (!isVisible && !tipsDialogueView.IsAnimating() && canvasGroup.alpha != 0) {
				canvasGroup.alpha = 0F;
			}
		}
	}
}
