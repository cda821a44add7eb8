/*
 * Displays one tutorial tip, an icon and text taken from parallel arrays by index, inside a panel
 * that fades and slides. Awake connects two tweens to the canvas group's alpha and to the anchored
 * position, and Update advances both tweens each frame. Whenever no slide is running, Update
 * returns the panel to its origin. Closing, by button or Escape, goes through the parent TipsView,
 * which calls the fade and slide methods here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EvlaLor
{
	public class TipsDialogueView : MonoBehaviour
	{
		public Image tipIcon;
		public TextMeshProUGUI tipText;
		public Sprite[] tipsSprite;
		public string[] tipsText;
		
		
		public FloatTween alphaTween = new FloatTween();
		
		public Vector2Tween positionTween = new Vector2Tween();
		
		public RectTransform rectTransform
		{
			// The component, canvas group and parent lookups are done again on every access, not
			// cached.
			get { return (RectTransform)this.transform; }
		}
		
		public CanvasGroup canvasGroup
		{
			get { return GetComponent<CanvasGroup>(); }
		}
		
		private TipsView _tipsView
		{
			get { return GetComponentInParent<TipsView>(); }
		}
		
		
		public void OnCloseButtonClick() {
			SoundController.Instance.PlayButtonSound();
			
			_tipsView.Hide();
		}
		
		/// <summary>
		/// The same index picks the sprite and the text, so both arrays must line up and the index
		/// must be in range for each.
		/// </summary>
		public void SetType(int index) {
			tipIcon.overrideSprite = tipsSprite[index];
			
			
			string finalText = tipsText[index];
			
			// On handheld devices the wording changes. The replacements are case-sensitive, so
			// "Click" becomes "Tap" and "clicking" becomes "tapping", but "click" is left as it
			// is.
			if (SystemInfo.deviceType == DeviceType.Handheld) {
				finalText = tipsText[index].Replace("Click", "Tap");
				finalText = finalText.Replace("clicking", "tapping");
			}
			
			
			tipText.text = finalText;
		}
		
		
		// Use this for initialization
		void Awake () {
			alphaTween.OnChange += OnChangeAlphaTween;
			positionTween.OnChange += OnChange;
		}
		
		private void OnChangeAlphaTween(float currentValue) {
			canvasGroup.alpha = currentValue;
		}
		
		private void OnChange(Vector2 currentValue) {
			rectTransform.anchoredPosition = currentValue;
		}
		
		// Update is called once per frame
		void Update () {
			alphaTween.Loop();
			positionTween.Loop();
			
			// The slide offset lasts only while the tween runs, so after any slide ends the panel
			// snaps back to (0, 0).
			if (!positionTween.tweening && rectTransform.anchoredPosition != new Vector2(0, 0)) {
				ResetPosition();
			}
			
			// Escape hides the tip only while the parent reports that it is visible.
			if (Input.GetKeyDown(KeyCode.Escape) && _tipsView.isVisible) {
				_tipsView.Hide();
			}
		}
		
		public void FadeIn(float time = 0.4f)
		{
			alphaTween.Tween(canvasGroup.alpha, 1F, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
		
		public void FadeOut()
		{
			alphaTween.Tween(canvasGroup.alpha, 0F, 0.2F, AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
		
		public void SlideRight()
		{
			float duration = 0.5f;
			
			// Starts 200 units to the left and tweens back to the current spot. For example, at x
			// = 0 the panel moves from -200 to 0.
			Vector2 targetPosition = new Vector2(rectTransform.anchoredPosition.x - 200.0f, rectTransform.anchoredPosition.y);
			positionTween.Tween(targetPosition, rectTransform.anchoredPosition, duration, AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
		
		public void SlideLeft()
		{
			float duration = 0.5f;
			
			// Tweens from the current spot to 200 units left, for example from 0 to -200. Update
			// then resets the position once the tween ends.
			Vector2 targetPosition = new Vector2(rectTransform.anchoredPosition.x - 200.0f, rectTransform.anchoredPosition.y);
			positionTween.Tween(rectTransform.anchoredPosition, targetPosition, duration, AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
		
		public void Show()
		{
			canvasGroup.alpha = 1F;
		}
		
		public void Hide()
		{
			canvasGroup.alpha = 0F;
		}
		
		public bool IsShown()
		{
			// Any alpha above zero counts as shown, including partway through a fade.
			return (canvasGroup.alpha > 0F);
		}
		
		public bool IsAnimating()
		{
			return (positionTween.tweening || alphaTween.tweening);
		}
		
		public void ResetPosition()
		{
			rectTransform.anchoredPosition = new Vector2(0, 0);
		}
	
		public void AdjustFont() {
			Transform[] children = this.gameObject.GetComponentsInChildren<Transform>();
			
			for(int i = 0; i < children.Length; i++) {
				if(children[i].gameObject.GetComponent<TextMeshProUGUI>() != null){
					// A TextMeshPro object named "Header" gets the Liberation Sans style and every
					// other one gets Crimson Regular. The search includes this object itself.
					if(children[i].gameObject.GetComponent<TextMeshProUGUI>().name.Equals("Header")) {
						FontHelper.AdjustTMPFontStyle(children[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
					} else {
						FontHelper.AdjustTMPFontStyle(children[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_CRIMSON_REGULAR);
					}
				}
			}
		}
	}
}
