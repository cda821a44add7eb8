/*
 * Ties startup, persistence, cursors, scene loading and settings refresh into one MonoSingleton.
 * On Start it copies ten values from the saved SteamCloudPrefs file, if there is one, into
 * LocalStorage (PlayerPrefs) and builds GlobalSettings from the settings JSON. During play other
 * code reads and writes LocalStorage, and OnDestroy copies the same ten values back into
 * SteamStorage and writes them with SaveLoadFile.Save. Scene loaders pick a name from the edition
 * and device type, and the story loaders wipe LocalStorage when called from the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace EvlaLor
{
	public class Main : MonoSingleton<Main>
	{
		// This script is in charge of loading different parts of the game and invoking different parts of the code when necessary.

		public GameState CurrentState;
		public Settings GlobalSettings;
		/// <summary>
		/// Start replaces this with the loaded file when one exists. Otherwise this empty instance
		/// is the one OnDestroy fills and saves.
		/// </summary>
		public SteamCloudPrefs SteamStorage = new SteamCloudPrefs();
		public LocalStorage LocalStorage;

		// Cursors
		public Texture2D normalCursor;
		public Texture2D attackCursor;
		public Texture2D rangeCursor;
		public Texture2D outOfRangeCursor;
		public Texture2D loadingCursor;

		// Cursor init
		Vector2 hotSpot = Vector2.zero;
		/// <summary>
		/// A zero hotspot puts the click point at the texture's top-left. ForceSoftware makes Unity
		/// draw the cursor in software.
		/// </summary>
		CursorMode cursorMode = CursorMode.ForceSoftware;

		/// <summary>
		/// The edition is decided only by Application.productName. Any name other than "Battle for
		/// Murk" counts as EvlaLor.
		/// </summary>
		public bool IsMurk 
		{
			get
			{
				if (Application.productName == "Battle for Murk")
					return true;
				else if (Application.productName == "EvlaLor")
					return false;
				else 
					return false;
			}
		}


		void Start()
		{
			// Caps rendering at 60 frames per second.
			Application.targetFrameRate = 60;

			// Replaces any Inspector reference with the LocalStorage component on this same
			// GameObject.
			LocalStorage = GetComponent<LocalStorage>();

			// Smart load steam and reset local prefs from there
			if (SaveLoadFile.Load() != null)
			{
				SteamStorage = SaveLoadFile.Load();

				// The file's values overwrite the PlayerPrefs copies, so the saved file wins at
				// startup. Achievements and hints are not part of this copy.
				LocalStorage.storyState = SteamStorage.storyState;
				LocalStorage.preBattleState = SteamStorage.preBattleState;
				LocalStorage.displayedNotesJson = SteamStorage.displayedNotesJSON;
				LocalStorage.lastActiveKnot = SteamStorage.lastActiveKnot;
				LocalStorage.lastMapLocation = SteamStorage.lastMapLocation;
				LocalStorage.playerX = SteamStorage.playerX;
				LocalStorage.playerY = SteamStorage.playerY;
				LocalStorage.playerZ = SteamStorage.playerZ;

				LocalStorage.checkpointsJSON = SteamStorage.checkpointsJSON;
				LocalStorage.settingsJSON = SteamStorage.settingsJSON;
			}

			// Defaults come first, then FromJsonOverwrite replaces only the fields present in the
			// JSON, so fields missing from stored JSON keep their defaults.
			GlobalSettings = new Settings();
			if (LocalStorage.settingsJSON != string.Empty)
				JsonUtility.FromJsonOverwrite(LocalStorage.settingsJSON, GlobalSettings);

			UpdateCursor(CursorType.Normal);
		}

		public void UpdateCursor(CursorType cursorType)
		{
			// Normal is the fallback for any unmatched enum value.
			Texture2D cursor = normalCursor;

			switch (cursorType)
			{
				case CursorType.Normal:
					cursor = normalCursor;
					break;
				case CursorType.Attack:
					cursor = attackCursor;
					break;
				case CursorType.Range:
					cursor = rangeCursor;
					break;
				case CursorType.OutOfRange:
					cursor = outOfRangeCursor;
					break;
				case CursorType.Loading:
					cursor = loadingCursor;
					break;
				default:
					cursor = normalCursor;
					break;
			}

			// The same hotspot and mode are used for every cursor texture.
			Cursor.SetCursor(cursor, hotSpot, cursorMode);
		}

        // Scene Loading
        public void Quit()
        {
            Application.Quit();
        }

        public void ChangeState(GameState state)
        {
            CurrentState = state;
        }

        public void LoadMenu()
		{
            // Chosen name by edition and device: EvlaLor desktop "MainMenu", EvlaLor handheld
            // "MobileMainMenu", Murk desktop "Murk Menu", Murk handheld "Mobile Murk Menu".
            string loadThisScene = "MainMenu";
            if (SystemInfo.deviceType == DeviceType.Handheld)
                loadThisScene = "MobileMainMenu";
            if (IsMurk)
            {
                loadThisScene = "Murk Menu";
                if (SystemInfo.deviceType == DeviceType.Handheld)
                    loadThisScene = "Mobile Murk Menu";
            }
            SceneManager.LoadScene(loadThisScene);
        }

        public void LoadStory()
        {
            string loadThisScene = "Story";

            // Progress is wiped only when the story is entered from the main menu. Coming from a
            // battle or other state keeps it.
            if (CurrentState == GameState.MainMenu)
                FlushLocalStorage();

            // EvlaLor loads "Story" on every device. Only Murk has a separate handheld story
            // scene.
            if (IsMurk)
            {
                loadThisScene = "Murk Story";
                if (SystemInfo.deviceType == DeviceType.Handheld)
                    loadThisScene = "Mobile Murk Story";
            }

            SceneManager.LoadScene(loadThisScene);
        }

        /// <summary>
        /// The caller supplies the scene name directly. No edition or device mapping is applied.
        /// </summary>
        public void LoadBattle(string battleName)
		{
			SceneManager.LoadScene(battleName);
		}

		public AsyncOperation LoadBattleAsync(string battleSceneName)
		{
			return SceneManager.LoadSceneAsync(battleSceneName);
		}

		/// <summary>
		/// Same scene choice and flush as LoadStory, but it returns the AsyncOperation so the
		/// caller can track loading. The flush runs at once, before the load starts.
		/// </summary>
		public AsyncOperation LoadStoryAsync()
		{
            string loadThisScene = "Story";

            if (CurrentState == GameState.MainMenu)
                FlushLocalStorage();

            if (IsMurk)
            {
                loadThisScene = "Murk Story";
                if (SystemInfo.deviceType == DeviceType.Handheld)
                    loadThisScene = "Mobile Murk Story";
            }

			return SceneManager.LoadSceneAsync(loadThisScene);
		}

        public void FlushLocalStorage()
        {
            LocalStorage.DeleteAll();
        }

        public bool isResumeAvailable()
        {
            // Resume is offered only when a story state string is stored.
            if (!string.IsNullOrEmpty(LocalStorage.storyState))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rereads settings into the existing GlobalSettings object, then asks each controller
        /// present in the current scene to refresh its fonts. SoundController.Instance has no null
        /// check, so it must exist whenever this is called.
        /// </summary>
        public void UpdateSettings()
		{
			if (LocalStorage.settingsJSON != string.Empty)
				JsonUtility.FromJsonOverwrite(LocalStorage.settingsJSON, GlobalSettings);

			// Adjust story text and button text to new font if it exists
			if (StoryController.Instance != null)
				StoryController.Instance.StoryContainerController.AdjustFontOptions();

			if (GUIBattleController.Instance != null)
				GUIBattleController.Instance.AdjustFont();

			if (MainMenuController.Instance != null)
			{
				MainMenuController.Instance.menuView.AdjustFont();
				MainMenuController.Instance.versionNumberView.AdjustFont();
				MainMenuController.Instance.copyrightView.AdjustFont();
			}

			SoundController.Instance.AdjustMusicAndSound();
		}

		/// <summary>
		/// Returns true when any raycaster of the current EventSystem hits something under the
		/// mouse position.
		/// </summary>
		public bool IsPointerOverUIObject()
		{
			// the ray cast appears to require only eventData.position.
			PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
			eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			List<RaycastResult> results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
			if (results.Count > 0)
			{
				return true;
			}

			return false;
		}

        void OnDestroy()
        {
            // The reverse of Start's copy. Whatever PlayerPrefs hold at shutdown becomes the saved
            // file, including values just cleared by DeleteAll.
            SteamStorage.storyState = LocalStorage.storyState;
            SteamStorage.preBattleState = LocalStorage.preBattleState;
            SteamStorage.displayedNotesJSON = LocalStorage.displayedNotesJson;
            SteamStorage.lastActiveKnot = LocalStorage.lastActiveKnot;
            SteamStorage.lastMapLocation = LocalStorage.lastMapLocation;
            SteamStorage.playerX = LocalStorage.playerX;
            SteamStorage.playerY = LocalStorage.playerY;
            SteamStorage.playerZ = LocalStorage.playerZ;
            SteamStorage.checkpointsJSON = LocalStorage.checkpointsJSON;
            SteamStorage.settingsJSON = LocalStorage.settingsJSON;

            SaveLoadFile.Save(SteamStorage);
        }
    }
}
