/*
 * Shows the app version and an inspector-set update note in a Text, with a tween fading the canvas
 * group. ExecuteInEditMode makes Awake and Update run in the editor too, so the label is filled in
 * outside play mode as well.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(CanvasGroup))]
	public class VersionNumberView : MonoBehaviour
	{
		public string lastUpdated;
		
		public FloatTween alphaTween = new FloatTween();
		
		
		public CanvasGroup canvasGroup
		{
			get { return this.gameObject.GetComponent<CanvasGroup>(); }
		}
		
		public Text appVersion
		{
			get { return GetComponent<Text>(); }
		}
		
		public void Show()
		{
			canvasGroup.alpha = 1F;
		}
		
		public void Hide()
		{
			canvasGroup.alpha = 0F;
		}
		
		
		// Use this for initialization
		void Awake ()
		{
			alphaTween.OnChange += OnChangeAlphaTween;
			
			
			// The text is built once in Awake, so a later change to lastUpdated appears only after
			// Awake runs again.
			appVersion.text = "Version " + Application.version + "\nLast Updated - " + lastUpdated;
		}
		
		private void OnChangeAlphaTween(float currentValue) {
			canvasGroup.alpha = currentValue;
		}
		
		// Update is called once per frame
		void Update ()
		{
			alphaTween.Loop();

		}
		
		public void AdjustFont() {
			Transform[] children = this.gameObject.GetComponentsInChildren<Transform>();
		
			for(int i = 0; i < children.Length; i++) {
				if(children[i].gameObject.GetComponent<Text>() != null) {
					FontHelper.AdjustFontStyle(children[i].gameObject.GetComponent<Text>(),FontHelper.FONT_CRIMSON_REGULAR);
				}
			}
		}

		public void FadeIn() {
			// Fades in over 0.4 seconds and out over 0.2 seconds, starting from whatever alpha is
			// current.
			alphaTween.Tween(canvasGroup.alpha, 1F, 0.4F, AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
		
		public void FadeOut() {
			alphaTween.Tween(canvasGroup.alpha, 0F, 0.2F, AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
	}

}
