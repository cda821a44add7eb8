/*
 * Runs the in-game HUD. It shows life and glory as labels and fill bars, and updates them from
 * CharacterSheetController events that it subscribes to in Start. Its button handlers play the
 * button sound and pass the action on to the camera, the main menu or StoryController. Pointer
 * enter and exit events are forwarded to StoryController as well.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

namespace EvlaLor
{
	public class UIContainerView : MonoBehaviour
	{
		public TextMeshProUGUI lifeLabel;
		
		public TextMeshProUGUI gloryLabel;	
		
		public Image Life;
		
		public Image Glory;				
		
		void Awake()
		{
			
		}
		
		// Use this for initialization
		void Start ()
		{
			// Subscribing in Start requires CharacterSheetController.Instance to exist by then.
			CharacterSheetController.Instance.OnLifeChange += UpdateLife;
			CharacterSheetController.Instance.OnGloryChange += UpdateGlory;
			
			AdjustFont();
		}
		
		public void AdjustFont() {
			Transform[] children = this.gameObject.GetComponentsInChildren<Transform>();
			
			for(int i = 0; i < children.Length; i++) {
				if(children[i].gameObject.GetComponent<TextMeshProUGUI>() != null){
					FontHelper.AdjustTMPFontStyle(children[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
				}
			}
		}

		public void UpdateLife(int healthPoints)
		{
			// A value above the maximum only logs a warning and is still displayed.
			if (healthPoints > CharacterSheetController.Instance.MaxLife) {
				Debug.LogWarning("Current Health Points exceed Maximum Health!");
			}
			
			// Each label and bar is optional, and a null one is skipped.
			if (lifeLabel != null) {
				lifeLabel.text = healthPoints.ToString();
			}
			
			if (Life != null) {
				// The bar fill is the share of the maximum, for example 15 of 20 gives 0.75.
				// Because this is float division, a maximum of 0 yields infinity or NaN instead of
				// throwing.
				Life.fillAmount = (float)healthPoints / (float)CharacterSheetController.Instance.MaxLife;
			}
		}
		
		public void UpdateGlory(int gloryPoints)
		{
			if (gloryPoints > CharacterSheetController.Instance.MaxGlory) {
				Debug.LogWarning("Current Glory Points exceed Maximum Glory!");
			}
			
			if (gloryLabel != null) {
				gloryLabel.text = gloryPoints.ToString();
			}

			if (Glory != null) {
				Glory.fillAmount = (float)gloryPoints / (float)CharacterSheetController.Instance.MaxGlory;
			}
		}
		
		public void OnCenterButtonClick(){
			
			SoundController.Instance.PlayButtonSound();
			
			ProCamera2D.Instance.GetComponent<TableTopCamera>().CenterMapOnCharacter();
		}
		
		public void OnMainMenuButtonClick() {
			SoundController.Instance.PlayButtonSound();
			
			MonoSingleton<Main>.Instance.LoadMenu();
		}
		
		public void Show()
		{
			gameObject.SetActive(true);
		}
		
		public void Hide()
		{
			gameObject.SetActive(false);
		}
		
		public void OnClickOptionsButton() {
			SoundController.Instance.PlayButtonSound();
			
			StoryController.Instance.ShowOptions();
		}
		
		public void OnClickPlayerDetailsUIBar() {
			
			// On handheld devices, tapping the bar centers the camera through the action bar, and
			// this path plays no sound here. Other devices open the character sheet.
			if (SystemInfo.deviceType == DeviceType.Handheld) {
				StoryController.Instance.ActionBarView.OnCenterButtonClick();
			}
			else {
				SoundController.Instance.PlayButtonSound();
				
				StoryController.Instance.ShowCharacterSheet();
			}
			
		}
		
		public void OnClickCharacterSheetButton() {
			SoundController.Instance.PlayButtonSound();
			
			StoryController.Instance.ShowCharacterSheet();
		}
		
		public void OnPointerEnter(GameObject button) {
			// Forwards the hovered button so StoryController can decide what to show for it.
			StoryController.Instance.OnPointerEnter(button);
		}
		
		public void OnPointerExit() {
			StoryController.Instance.OnPointerExit();
		}
			
	}
}
