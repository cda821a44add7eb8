/*
 * Options dialog that keeps a Settings object loaded from the JSON string in Main's LocalStorage.
 * It mirrors the settings into toggles, sliders and dropdowns and writes them back as JSON
 * whenever values move in either direction. Control changes reach the settings object only on
 * Apply or reset, and both then ask Main to UpdateSettings. Tabs are handled by SetActive, which
 * matches TabsView and OptionsPanelView entries by TabPanelTypes. The dialog fades and slides
 * through two tweens, while OptionsView drives its show and hide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EvlaLor {
    /// <summary>
    /// Serializable so JsonUtility can write and read its public fields. The initial values are the
    /// defaults used on first run and by reset.
    /// </summary>
    [System.Serializable]
    public class Settings {
        public int lineHeightValue = 0;
        public int fontStyleValue = 0;
        public bool musicValue = true;

        public float musicVolume = 0.35f;

        public bool soundValue = true;

        public float soundVolume = 1.0f;

        public int fontSizeValue = 1;

        public int difficultyValue = 1;
    }

    [RequireComponent(typeof(CanvasGroup))]
    public class OptionsDialogueView : MonoBehaviour {
        public RectTransform rectTransform {
            get { return (RectTransform) transform; }
        }

        public CanvasGroup canvasGroup {
            get { return gameObject.GetComponent<CanvasGroup>(); }
        }

        public Toggle music;
        public Slider musicVolume;
        public Toggle sound;
        public Slider soundVolume;
        public Dropdown fontSize;
        public Dropdown lineHeight;
        public Dropdown fontStyle;
        private OptionsView _optionsView {
            get { return GetComponentInParent<OptionsView>(); }
        }

        private Settings settings;
        private Settings defaultSettings;
        public OptionsPanelView[] OptionsPanels;
        public TabsView[] tabs;

        public FloatTween alphaTween = new FloatTween();
        public Vector2Tween positionTween = new Vector2Tween();

        /// <summary>
        /// A fresh Settings keeps its defaults when no JSON is stored. Otherwise FromJsonOverwrite
        /// replaces only the fields present in the JSON, so any field absent from the stored string
        /// keeps its default.
        /// </summary>
        private void Awake() {
            settings = new Settings();
            defaultSettings = new Settings();

            if (Main.Instance.LocalStorage.settingsJSON != string.Empty) {
                JsonUtility.FromJsonOverwrite(Main.Instance.LocalStorage.settingsJSON, settings);
            }

            // Pushes the loaded values to the controls and immediately re-saves them, so the
            // stored JSON holds every field after startup.
            setUIValues();

            alphaTween.OnChange += OnChangeAlphaTween;
            positionTween.OnChange += OnChange;
        }

        /// <summary>
        /// The serialize/deserialize round trip gives settings its own copy of the defaults, so
        /// later edits cannot change defaultSettings.
        /// </summary>
        private void setDefaultValues() {
            settings = DeSerializeSettings(SerializeSettings(defaultSettings));
            setUIValues();
            Main.Instance.UpdateSettings();
        }

        /// <summary>
        /// RefreshShownValue makes each dropdown's caption show the newly assigned index.
        /// difficultyValue has no control here and is carried through unchanged.
        /// </summary>
        private void setUIValues() {
            music.isOn = settings.musicValue;
            sound.isOn = settings.soundValue;
            musicVolume.value = settings.musicVolume;
            soundVolume.value = settings.soundVolume;
            fontSize.value = settings.fontSizeValue;
            fontSize.RefreshShownValue();
            lineHeight.value = settings.lineHeightValue;
            lineHeight.RefreshShownValue();
            fontStyle.value = settings.fontStyleValue;
            fontStyle.RefreshShownValue();

            Main.Instance.LocalStorage.settingsJSON = SerializeSettings(settings);
        }

        /// <summary>
        /// Reads the controls back; dropdown values are option indices, not sizes or heights.
        /// </summary>
        private void getUIValues() {
            settings.musicValue = music.isOn;
            settings.soundValue = sound.isOn;
            settings.musicVolume = musicVolume.value;
            settings.soundVolume = soundVolume.value;
            settings.fontSizeValue = fontSize.value;
            settings.lineHeightValue = lineHeight.value;
            settings.fontStyleValue = fontStyle.value;

            Main.Instance.LocalStorage.settingsJSON = SerializeSettings(settings);
        }

        private string SerializeSettings(Settings settings) {
            return JsonUtility.ToJson(settings);
        }

        private Settings DeSerializeSettings(string settingsJSON) {
            return JsonUtility.FromJson<Settings>(settingsJSON);
        }

        private void OnChangeAlphaTween(float currentValue) {
            canvasGroup.alpha = currentValue;
        }

        private void OnChange(Vector2 currentValue) {
            rectTransform.anchoredPosition = currentValue;
        }

        /// <summary>
        /// Once no slide is running, any offset left by SlideLeft or SlideRight is snapped back to
        /// (0,0), so the next slide starts from the origin.
        /// </summary>
        private void Update() {
            alphaTween.Loop();
            positionTween.Loop();

            if (!positionTween.tweening && rectTransform.anchoredPosition != new Vector2(0,0)) {
                ResetPosition();
            }

            // Escape closes the options only while the parent OptionsView reports itself visible.
            if (Input.GetKeyDown(KeyCode.Escape) && _optionsView.isVisible) {
                _optionsView.Hide();
            }
        }

        public void FadeIn(float time = 0.4f) {
            alphaTween.Tween(canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void FadeOut() {
            alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// At x 0, SlideRight eases from -200 to 0 and SlideLeft from 0 to -200, each over 0.5 s.
        /// </summary>
        public void SlideRight() {
            float time = 0.5f;
            Vector2 targetValue = new Vector2(rectTransform.anchoredPosition.x - 200, rectTransform.anchoredPosition.y);
            positionTween.Tween(targetValue, rectTransform.anchoredPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void SlideLeft() {
            float time = 0.5f;
            Vector2 targetValue = new Vector2(rectTransform.anchoredPosition.x - 200, rectTransform.anchoredPosition.y);
            positionTween.Tween(rectTransform.anchoredPosition, targetValue, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void Show() {
            canvasGroup.alpha = 1;
        }

        public void Hide() {
            canvasGroup.alpha = 0;
        }

        /// <summary>
        /// Any non-zero alpha counts as shown, including partway through a fade.
        /// </summary>
        public bool IsShown() {
            return canvasGroup.alpha > 0;
        }

        /// <summary>
        /// OptionsView uses this to wait for both the fade and the slide to finish before zeroing
        /// its own alpha.
        /// </summary>
        public bool IsAnimating() {
            return positionTween.tweening || alphaTween.tweening;
        }

        public void ResetPosition() {
            rectTransform.anchoredPosition = new Vector2(0f, 0f);
        }

        #region CALLBACKS
        public void OnAudioAndMusicTabClick() {
            SoundController.Instance.PlayButtonSound();
            SetActive(TabPanelTypes.AUDIO);
        }

        public void OnTextTabClick() {
            SoundController.Instance.PlayButtonSound();
            SetActive(TabPanelTypes.TEXT);
        }

        public void OnGameTabClick() {
            SoundController.Instance.PlayButtonSound();
            SetActive(TabPanelTypes.GAME);
        }

        public void OnCloseButtonClick() {
            SoundController.Instance.PlayButtonSound();
            _optionsView.Hide();
        }

        public void OnButtonClick() {
            SoundController.Instance.PlayButtonSound();
        }

        /// <summary>
        /// setDefaultValues runs only if the player confirms in the modal. It also updates Main, so
        /// no Apply is needed after a reset.
        /// </summary>
        public void OnDefaultButtonClick() {
            SoundController.Instance.PlayButtonSound();
            ModalController.Instance.Choice("Warning!", "This will reset the options to their default values, are you sure you want to continue?", setDefaultValues);
        }

        /// <summary>
        /// Copies the controls into settings and saves the JSON before telling Main to update, then
        /// reapplies fonts.
        /// </summary>
        public void OnApplyButtonClick() {
            SoundController.Instance.PlayButtonSound();
            getUIValues();
            Main.Instance.UpdateSettings();
            AdjustFont();
        }
        #endregion

        /// <summary>
        /// Walks only active children, giving Text FONT_ARIAL and TextMeshProUGUI
        /// FONT_TMP_LIBERATION_SANS.
        /// </summary>
        public void AdjustFont() {
            Transform[] allGameObjects = gameObject.GetComponentsInChildren<Transform>();

            for (int i = 0; i < allGameObjects.Length; i++) {
                if (allGameObjects[i].gameObject.GetComponent<Text>() != null) {
                    FontHelper.AdjustFontStyle(allGameObjects[i].gameObject.GetComponent<Text>(), FontHelper.FONT_ARIAL);
                }
                if (allGameObjects[i].gameObject.GetComponent<TextMeshProUGUI>() != null) {
                    FontHelper.AdjustTMPFontStyle(allGameObjects[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
                }
            }
        }

        /// <summary>
        /// The selected tab's button becomes non-interactable and the others are re-enabled; only
        /// panels of the matching type stay active. AdjustFont runs last because it skips inactive
        /// objects, so the newly shown panel needs it.
        /// </summary>
        public void SetActive(TabPanelTypes type) {
            for(int i = 0; i < tabs.Length; i++) {
                if (tabs[i].type.Equals(type)) {
                    tabs[i].tabBtn.interactable = false;
                } else {
                    tabs[i].tabBtn.interactable = true;
                }
            }

            for(int i = 0; i < OptionsPanels.Length; i++) {
                if (OptionsPanels[i].type.Equals(type)) {
                    OptionsPanels[i].gameObject.SetActive(true);
                } else {
                    OptionsPanels[i].gameObject.SetActive(false);
                }
            }

            AdjustFont();
        }
    }
}
