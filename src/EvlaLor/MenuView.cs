/*
 * Drives the main menu panel. Its four serialized buttons route clicks through SoundController,
 * MainMenuController, ModalController and Main. Two tweens, stepped in Update, animate the
 * CanvasGroup alpha and the anchored position. FadeIn, FadeOut and the slide methods only start a
 * tween; the OnChange handlers subscribed in Awake copy each step onto the component, so nothing
 * moves unless Update keeps calling Loop. Starting a new game and resuming both set a GameState on
 * Main before asking MainMenuController to load the level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor {
    public class MenuView : MonoBehaviour {
        public RectTransform rectTransform {
            get { return (RectTransform) transform; }
        }

        /// <summary>
        /// Fetched with GetComponent on every access rather than cached.
        /// </summary>
        public CanvasGroup canvasGroup {
            get { return gameObject.GetComponent<CanvasGroup>(); }
        }

        [SerializeField] private Button resumeBtn;
        [SerializeField] private Button newGameBtn;
        [SerializeField] private Button optionsBtn;
        [SerializeField] private Button quitBtn;

        public FloatTween alphaTween = new FloatTween();
        public Vector2Tween positionTween = new Vector2Tween();

        /// <summary>
        /// Subscribes the handlers that copy each tween step onto the CanvasGroup alpha and the
        /// anchored position.
        /// </summary>
        private void Awake() {
            alphaTween.OnChange += OnChangeAlphaTween;
            positionTween.OnChange += OnChange;
        }

        /// <summary>
        /// GetComponentsInChildren skips inactive objects by default, so only Text on active
        /// children and on this object gets FONT_CRIMSON_BOLD. Objects activated later keep their
        /// old font until this runs again.
        /// </summary>
        public void AdjustFont() {
            Transform[] allGameObjects = gameObject.GetComponentsInChildren<Transform>();

            for (int i = 0; i < allGameObjects.Length; i++) {
                if (allGameObjects[i].gameObject.GetComponent<Text>() != null) {
                    FontHelper.AdjustFontStyle(allGameObjects[i].gameObject.GetComponent<Text>(), FontHelper.FONT_CRIMSON_BOLD);
                }
            }
        }

        public void Show() {
            canvasGroup.alpha = 1;
        }

        public void Hide() {
            canvasGroup.alpha = 0;
        }

        /// <summary>
        /// Sets all four serialized buttons together; hiding the resume button does not change its
        /// interactable flag.
        /// </summary>
        public void SetMenuButtonsInteractable(bool state) {
            newGameBtn.interactable = state;
            resumeBtn.interactable = state;
            optionsBtn.interactable = state;
            quitBtn.interactable = state;
        }

        /// <summary>
        /// Deactivating the GameObject hides the button entirely, whereas
        /// SetMenuButtonsInteractable leaves it visible.
        /// </summary>
        public void HideResumeButton() {
            resumeBtn.gameObject.SetActive(false);
        }

        public void ShowResumeButton() {
            resumeBtn.gameObject.SetActive(true);
        }

        #region CALLBACKS
        public void OnClickOptionsButton() {
            SoundController.Instance.PlayButtonSound();
            MainMenuController.Instance.ShowOptions();
        }

        /// <summary>
        /// A non-empty storyState counts as saved progress, so the player must confirm in the modal
        /// before it is replaced. With no progress, the new game starts at once.
        /// </summary>
        public void OnClickNewGameButton() {
            SoundController.Instance.PlayButtonSound();

            if (!Main.Instance.LocalStorage.storyState.Equals(string.Empty)) {
                ModalController.Instance.Choice("Warning!", "Do you really want to start a new game? All progress and saved data will be lost!",
                    () => {
                        OnClickConfirmNewGame();
                    });
            } else {
                OnClickConfirmNewGame();
            }
        }

        public void OnClickResumeButton() {
            SoundController.Instance.PlayButtonSound();

            // When VersionControl on the MainMenuController object reports the save as invalid,
            // resuming is refused and the only action offered is a new game. The early return
            // keeps the level from loading.
            if (!MainMenuController.Instance.gameObject.GetComponent<VersionControl>().isValid) {
                ModalController.Instance.Choice("Important!", "A recent major update has made your saved file invalid. Please, start a new game.", () => {
                    OnClickConfirmNewGame();
                });
                return;
            }

            // The state is set before LoadLevel, so the resume mode is already in place when
            // loading begins.
            Main.Instance.ChangeState(GameState.RESUME_GAME);
            MainMenuController.Instance.LoadLevel();
        }

        public void OnClickCreditsButton() {
        }

        public void OnClickExtrasButton() {
            SoundController.Instance.PlayButtonSound();
            MainMenuController.Instance.ShowExtras();
        }

        public void OnClickQuitButton() {
            SoundController.Instance.PlayButtonSound();
            ModalController.Instance.Choice("Warning!", "Do you really want to quit the game?", () => {
                Main.Instance.Quit();
            });
        }
        #endregion

        /// <summary>
        /// Shared end point of both new-game paths: it sets NEW_GAME on Main, then loads the level.
        /// </summary>
        private void OnClickConfirmNewGame() {
            SoundController.Instance.PlayButtonSound();
            Main.Instance.ChangeState(GameState.NEW_GAME);
            MainMenuController.Instance.LoadLevel();
        }

        private void OnChangeAlphaTween(float currentValue) {
            canvasGroup.alpha = currentValue;
        }

        /// <summary>
        /// Both tweens are stepped every frame; without these calls the fades and slides started
        /// below would never advance.
        /// </summary>
        private void Update() {
            alphaTween.Loop();
            positionTween.Loop();
        }

        /// <summary>
        /// Eases from the current alpha rather than from 0, so a fade started partway through
        /// another continues from where it is. Fading in defaults to 0.4 s; fading out is fixed at
        /// 0.2 s.
        /// </summary>
        public void FadeIn(float time = 0.4f) {
            alphaTween.Tween(canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void FadeOut() {
            alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        private void OnChange(Vector2 currentValue) {
            rectTransform.anchoredPosition = currentValue;
        }

        /// <summary>
        /// Unlike FadeIn, the offset point is the first argument and the current position the
        /// second. The panel therefore starts y units higher (default 100) and eases back over 1 s;
        /// at y 0 it runs from 100 to 0.
        /// </summary>
        public void ChangePosition(float y = 100) {
            Vector2 targetValue = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + y);
            float time = 1;
            positionTween.Tween(targetValue, rectTransform.anchoredPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// Same pattern on x: at x 0 with the default 200, the panel starts at 200 and slides left
        /// to 0 over 1 s.
        /// </summary>
        public void SlideLeft(float x = 200) {
            Vector2 targetValue = new Vector2(rectTransform.anchoredPosition.x + x, rectTransform.anchoredPosition.y);
            float time = 1;
            positionTween.Tween(targetValue, rectTransform.anchoredPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }
    }
}
