using UnityEngine;

namespace EvlaLor {
    /// <summary>
    /// Runs the main menu scene: plays the menu music, sets the fonts, offers Resume only when a
    /// story is saved, opens options and extras, and starts the story. Needs a VersionControl on
    /// the same object, which MenuView checks before a resume.
    /// </summary>
    public class MainMenuController : MonoBehaviour {
        public static MainMenuController Instance;

        public MenuView menuView;
        public VersionNumberView versionNumberView;
        public CopyrightView copyrightView;
        public OptionsView optionsView;
        public ExtrasView extrasView;

        private void Awake() {
            Instance = this;
        }

        private void Start() {
            Main.Instance.ChangeState(GameState.MainMenu);

            if (Main.Instance.isResumeAvailable()) {
                menuView.ShowResumeButton();
            } else {
                menuView.HideResumeButton();
            }

            menuView.AdjustFont();
            versionNumberView.AdjustFont();
            copyrightView.AdjustFont();

            StartCoroutine(SoundController.Instance.SwitchMusic("main"));

            menuView.Hide();
            menuView.FadeIn();
            menuView.ChangePosition();
        }

        public void ShowOptions() {
            optionsView.Show();
        }

        public void ShowExtras() {
            extrasView.Show();
        }

        /// <summary>
        /// MenuView sets NEW_GAME or RESUME_GAME first. A new game wipes the saved progress
        /// (settings, achievements and hints stay, see LocalStorage.DeleteAll); a resume keeps it.
        /// </summary>
        public void LoadLevel() {
            if (Main.Instance.CurrentState == GameState.NEW_GAME) {
                Main.Instance.FlushLocalStorage();
            }

            Main.Instance.LoadStory();
        }
    }
}
