/*
 * Drives the story and map UI from an Ink story for the game scene. Awake creates the overlay
 * views under the UI canvas, using the mobile prefabs on handheld devices. Start then builds the
 * map graph, places the player figure and calls StartStory. RefreshView is the hub: it pulls new
 * text from the Ink story into notes, reads Ink variables such as _isMapShown to pick which kind
 * of choice UI to build, and starts coroutines that wait for the note animation before adding
 * buttons. Button and flag handlers pass the picked Choice back to the story and call RefreshView
 * again. DisplayedTextJSON is shared state: it gathers every note shown since it was last cleared,
 * is reused when the story cannot continue, goes into checkpoints and is written to LocalStorage
 * in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using Ink;
using Ink.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = Ink.Runtime.Object;

namespace EvlaLor
{
	public class StoryController : MonoBehaviour
	{
		/// <summary>
		/// Static reference assigned in Awake, used by other code to reach this controller.
		/// </summary>
		public static StoryController Instance;

		public GameContainerView GameContainerView;
		public UIContainerView UIContainerView;
		/// <summary>
		/// Desktop and mobile prefab pairs: Awake instantiates the mobile one when
		/// SystemInfo.deviceType is Handheld, and keeps the scene instance in the matching private
		/// field.
		/// </summary>
		public OptionsView OptionsViewPrefab;
		public OptionsView MobileOptionsViewPrefab;
		private OptionsView _optionsView;

		public CharacterSheetView CharacterSheetViewPrefab;
		private CharacterSheetView _characterSheetView;

		public TooltipView TooltipViewPrefab;
		private TooltipView _tooltipView;

		public UITooltipView UITooltipViewPrefab;
		private UITooltipView _UITooltipView;

		public TipsView TipsViewPrefab;
		private TipsView _tipsView;

		public Transform ActionBarPanelTransform;
		public ActionBarView ActionBarViewPrefab;
		public ActionBarView MobileActionBarViewPrefab;
		private ActionBarView _actionBarView;

		public ActionBarView ActionBarView {
			get { return _actionBarView; }
		}

		public CheckpointManagerView CheckpointsViewPrefab;
		public CheckpointManagerView CheckpointsViewMobilePrefab;
		private CheckpointManagerView _checkpointsView;

		public Canvas UICanvas;
		public Camera UICamera;

		public FigureController PlayerFigureController;

		public MapMaster MapMaster;

		[SerializeField] private MapChoicesController mapChoicesContainerView;

		[SerializeField] private AssembleSquadsView assembleSquadsViewPrefab;
		[SerializeField] private AssembleSquadsView assembleSquadsViewPrefabMobile;
		private AssembleSquadsView _assembleSquads;

		[SerializeField] private ChoiceContainerView choiceContainer;
		public ScrollToBottomView scrollToBottomView;
		public CheckpointReachedView checkPointReachedView;

		public Transform canvasTransform {
			get { return UICanvas.transform; }
		}

		/// <summary>
		/// Resolved with GetComponent on every access, so a CharacterSheetController must be on the
		/// same GameObject. RefreshView casts it to MurkCharacterSheetController when
		/// Main.Instance.IsMurk is set.
		/// </summary>
		public CharacterSheetController cs {
			get { return GetComponent<CharacterSheetController>(); }
		}

		public ChoiceContainerView choiceContainerView {
			get { return choiceContainer; }
		}

		[SerializeField] private StoryContainerController _storyContainerController;

		public StoryContainerController StoryContainerController {
			get { return _storyContainerController; }
		}

		public LoadingScreenController LoadingScreenController {
			get { return GetComponent<LoadingScreenController>(); }
		}

		private CheckpointBtnView _checkPointBtnView;

		/// <summary>
		/// Vertex name that Start places the player figure on before StartStory may move it.
		/// </summary>
		private string _playerMapLocation = "prologue";

		/// <summary>
		/// Serialised Notes holding all text displayed since it was last set to null; handlers that
		/// move to a new place clear it so the next render starts with fresh text.
		/// </summary>
		public string DisplayedTextJSON {
			get { return displayedTextJSON; }
			set { displayedTextJSON = value; }
		}

		/// <summary>
		/// Set to true to ask for a checkpoint; RefreshView uses the request once and then resets
		/// it to false.
		/// </summary>
		public bool IsCheckpointSaved {
			get { return _isCheckpointSaved; }
			set { _isCheckpointSaved = value; }
		}

		private void Awake()
		{
			Instance = this;

			if (Instance == null) {
				Instance = this;
			} else if (Instance != this) {
				Destroy(gameObject);
			}

			// Each overlay is created only if its field is still null. SetParent with
			// worldPositionStays false keeps the prefab's local layout inside the canvas.
			if (_optionsView == null) {
				if (SystemInfo.deviceType == DeviceType.Handheld) _optionsView = Instantiate(MobileOptionsViewPrefab);
				else _optionsView = Instantiate(OptionsViewPrefab);
				_optionsView.transform.SetParent(canvasTransform, false);
			}

			if (_characterSheetView == null) {
				_characterSheetView = Instantiate(CharacterSheetViewPrefab);
				_characterSheetView.transform.SetParent(canvasTransform, false);
			}

			if (_tooltipView == null) {
				_tooltipView = Instantiate(TooltipViewPrefab);
				_tooltipView.transform.SetParent(canvasTransform, false);
			}

			if (_UITooltipView == null) {
				_UITooltipView = Instantiate(UITooltipViewPrefab);
				_UITooltipView.transform.SetParent(canvasTransform, false);
			}

			if (_tipsView == null) {
				_tipsView = Instantiate(TipsViewPrefab);
				_tipsView.transform.SetParent(UICanvas.transform, false);
			}

			if (_actionBarView == null) {
				if (SystemInfo.deviceType == DeviceType.Handheld)
					_actionBarView = Instantiate(MobileActionBarViewPrefab);
				else _actionBarView = Instantiate(ActionBarViewPrefab);
				_actionBarView.transform.SetParent(ActionBarPanelTransform, false);
			}

			if (_checkpointsView == null) {
				if (SystemInfo.deviceType == DeviceType.Handheld) _checkpointsView = Instantiate(CheckpointsViewMobilePrefab);
				else _checkpointsView = Instantiate(CheckpointsViewPrefab);
				_checkpointsView.transform.SetParent(UICanvas.transform, false);
			}

			// Looked up inside the action bar instance, so this must run after the action bar is
			// instantiated above.
			_checkPointBtnView = _actionBarView.GetComponentInChildren<CheckpointBtnView>();
			// Routes checkpoint events from the character sheet and riddle answers from
			// RiddleController to the handlers below.
			cs.OnCheckpointReached += onCheckPointReached;

			GetComponent<RiddleController>().OnRiddleAnswer += OnClickRiddleOKButton;
		}

		private void Start()
		{
			// The graph must be built before any GetVertexIDByName lookup, both here and in
			// StartStory.
			MapMaster.InitGraph();

			PlayerFigureController.onVertex = MapMaster.GetVertexIDByName(_playerMapLocation);
			PlayerFigureController.JumpToVertex(MapMaster.GetVertexIDByName(_playerMapLocation));

			StartCoroutine(SoundController.Instance.SwitchMusic("ost"));

			// The story panel starts hidden, so the map is what shows first.
			GameContainerView.isVisible = false;

			if (Main.Instance.CurrentState.Equals(GameState.RESUME_GAME)) {
				_storyContainerController.IsTextAlreadySeen = true;
			}

			// For a new IsMurk game, seeds the LocalStorage knot and map location that RefreshView
			// later writes into checkpoints.
			if (Main.Instance.IsMurk && Main.Instance.CurrentState.Equals(GameState.NEW_GAME)) {
				Main.Instance.LocalStorage.lastActiveKnot = "prologue";
				Main.Instance.LocalStorage.lastMapLocation = "PROLOGUE";
			}

			StartStory();

			// Checked after StartStory because RefreshView is what makes map choice flags visible.
			// With no visible flags the player figure glows.
			if (mapChoicesContainerView.VisibleMapChoices.Length == 0) {
				PlayerController.Instance.EnableGlow();
			}

			ProCamera2D.Instance.GetComponent<TableTopCamera>().CenterMapOnCharacter();

			_tipsView.Show(4);
		}

		private void Update()
		{
			// Escape is handled in priority order: any open overlay swallows the key, then an open
			// story panel closes back to the map, and the main menu opens only when no modal is
			// visible either.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (_optionsView.isVisible) return;
				if (_characterSheetView.isVisible) return;
				if (_checkpointsView.isVisible) return;
				if (_tipsView.isVisible) return;
				if (GameContainerView.isVisible) {
					HideStoryAndShowMap();
					// Marks the text as seen so ShowStoryAndHideMap scrolls to the bottom when the
					// panel is reopened.
					_storyContainerController.IsTextAlreadySeen = true;
					return;
				}
				if (ModalController.Instance.ModalView.isVisible) return;
				UIContainerView.OnMainMenuButtonClick();
			}
		}

		public void HideStoryAndShowMap()
		{
			GameContainerView.Hide();
			// Same glow rule as Start: glow only when no map choice is visible; otherwise it is
			// switched off.
			if (mapChoicesContainerView.VisibleMapChoices.Length == 0) {
				PlayerController.Instance.EnableGlow();
			} else {
				PlayerController.Instance.DisableGlow();
			}
		}

		public void ShowStoryAndHideMap()
		{
			GameContainerView.Show();
			_storyContainerController.ScrollToBottomIfTextIsSeen();
		}

		public void ShowOptions()
		{
			_optionsView.Show();
		}

		public void HideOptions()
		{
			_optionsView.Hide();
		}

		public void ShowCharacterSheet()
		{
			_characterSheetView.Show();
			_characterSheetView.Init();
		}

		public void ShowCheckpointsManager()
		{
			_checkpointsView.Show();
		}

		public void HideCharacterSheet()
		{
			_characterSheetView.Hide();
		}

		public void ShowTooltip(Sprite icon, string info, string title)
		{
			_tooltipView.icon.sprite = icon;
			_tooltipView.body.text = info;
			_tooltipView.title.text = title;
			_tooltipView.AdjustFont();
			_tooltipView.FadeIn(0.1f);
		}

		public void HideTooltip()
		{
			_tooltipView.FadeOut();
		}

		public void OnPointerEnter(GameObject uiObject)
		{
			// The tooltip text is copied from the first Text found under the hovered object.
			_UITooltipView.body.text = uiObject.GetComponentInChildren<Text>().text;
			Vector3 uiObjectPosition = uiObject.GetComponent<RectTransform>().position;

			// Tooltip is offset down and left from the object's position. Outside IsMurk the base
			// offsets are scaled by 1.5 on handheld devices, e.g. y moves by 0.3 instead of 0.2
			// and x by 0.105 instead of 0.07.
			if (Main.Instance.IsMurk) {
				uiObjectPosition.y -= 0.38f;
				uiObjectPosition.x -= 0.145f;
			} else {
				uiObjectPosition.y -= 0.2f * (SystemInfo.deviceType == DeviceType.Handheld ? 1.5f : 1.0f);
				uiObjectPosition.x -= 0.07f * (SystemInfo.deviceType == DeviceType.Handheld ? 1.5f : 1.0f);
			}

			_UITooltipView.rectTransform.position = uiObjectPosition;
			_UITooltipView.AdjustFont();
			_UITooltipView.FadeIn(0.1f);
		}

		public void OnPointerExit()
		{
			_UITooltipView.FadeOut();
		}

		/// <summary>
		/// The knot path starts as "prologue", is replaced by CurrentKnotPath in debug mode, and
		/// replaced again by lastActiveKnot when resuming. An empty path or a vertex ID of 0 leaves
		/// the figure where Start put it.
		/// </summary>
		public void StartStory()
		{
			cs.InitStory();
			string knotPath = "prologue";
			if (cs.isDebug) knotPath = CharacterSheetController.Instance.CurrentKnotPath;
			if (Main.Instance.CurrentState == GameState.RESUME_GAME) {
				// Loading cached notes before RefreshView lets CreateStoryContentNotes show them
				// again when the restored story cannot continue.
				LoadDisplayedNotesFromLocalStorage();
				knotPath = Main.Instance.LocalStorage.lastActiveKnot;
			}
			if (knotPath != String.Empty) {
				if (MapMaster.GetVertexIDByName(knotPath) != 0) {
					PlayerFigureController.JumpToVertex(MapMaster.GetVertexIDByName(knotPath));
				}
			}
			RefreshView();
		}

		public void LoadDisplayedNotesFromLocalStorage()
		{
			// Leaves DisplayedTextJSON untouched when nothing was stored.
			if (!String.IsNullOrEmpty(Main.Instance.LocalStorage.displayedNotesJson)) {
				DisplayedTextJSON = Main.Instance.LocalStorage.displayedNotesJson;
			}
		}

		public void RefreshView()
		{
			// Must come first: CreateStoryContentNotes advances the story, which updates the Ink
			// variables and currentChoices read below.
			_storyContainerController.StoryNotes = CreateStoryContentNotes();

			// When _isMapShown is true it doesn't matter what are the values of the _isBattle or _isReplayBattle
			cs.IsMapShown = (int) cs.Story.variablesState["_isMapShown"] == 1;
			if (!Main.Instance.IsMurk) {
				cs.IsAssembleSquadsShown = (int) cs.Story.variablesState["_isAssembleSquadsShown"] == 1;
				cs.IsBattle = (int) cs.Story.variablesState["_isBattle"] == 1;
				cs.IsReplayBattle = (int) cs.Story.variablesState["_isReplayBattle"] == 1;
			}
			else {
				(cs as MurkCharacterSheetController).IsRiddleShown = (int) cs.Story.variablesState["_isRiddleShown"] == 1;
			}


			// Branch priority is map, then assemble squads, then riddle (no button is built here
			// for it), then battle, and last ordinary or end-of-story choices.
			if (cs.IsMapShown) {
				CreateMapChoicesView(cs.Story.currentChoices);
				StartCoroutine(CreateGoToMapButton());
			} else if (cs.IsAssembleSquadsShown) {
				CreateAssembleSquadsView(cs.Story.currentChoices);
				StartCoroutine(CreateShowAssembleSquadsButton());
			} else if (Main.Instance.IsMurk && (cs as MurkCharacterSheetController).IsRiddleShown) {

			} else if (cs.IsBattle) {
				// Create choice for going to battle
				StartCoroutine(CreateToBattleChoiceView());
			} else {
				if (!cs.IsEndOfStory()) StartCoroutine(CreateStoryChoicesViews());
				else StartCoroutine(CreateEndStoryChoicesViews());
			}

			// The choice-building coroutines started above wait until isNotesAnimationCompleted,
			// so the buttons appear only after these notes have rendered.
			StartCoroutine(_storyContainerController.RenderNotes());
			_storyContainerController.ScrollToBottomIfTextIsSeen();
			StartCoroutine(_storyContainerController.RenderChoices());

			// Save the checkpoint after the story state has been updated
			if (_isCheckpointSaved) {
				// By this point DisplayedTextJSON already includes the notes just produced, so the
				// checkpoint restores the text together with the Ink state.
				CheckpointManager.Instance.AddCheckpoint(new Checkpoint(Main.Instance.LocalStorage.lastMapLocation,
				                                                        Main.Instance.LocalStorage.lastActiveKnot,
				                                                        cs.Story.state.ToJson(),
				                                                        DisplayedTextJSON));
				_isCheckpointSaved = false;
			}

		}

		/// <summary>
		/// Turns story output into Notes. When the story cannot continue, it rebuilds them from
		/// DisplayedTextJSON or shows a placeholder. Otherwise it continues line by line, grouping
		/// plain lines into one note and giving each meta-tagged line a note of its own.
		/// </summary>
		private Notes CreateStoryContentNotes()
		{
			Notes storyNotes = new Notes();
			NoteContentText noteText = new NoteContentText();

			if (!cs.Story.canContinue) {
				if (!String.IsNullOrEmpty(DisplayedTextJSON)) {
					storyNotes = JsonUtility.FromJson<Notes>(DisplayedTextJSON);
				} else {
					NoteContentText note = new NoteContentText();
					note.content.Add("<i>Game state loaded.</i>");
					storyNotes.notes.Add(note);
				}
			} else {
				// Example: lines A and B without tags, then C with a meta-list tag t, then D give
				// three notes: [A, B], one with icon t and content [C], and [D].
				while (cs.Story.canContinue) {
					string text = cs.Story.Continue().Trim();


					// Lines that trim to empty are dropped, along with any tags on them.
					if (string.Equals(text, string.Empty)) {
						continue;
					}

					List<string> tags = cs.Story.currentTags;

					// Handle specific tags
					if (tags.Count > 0) {
						// Only the first tag is inspected; a tag of the form "x:y" sets the
						// current group's sound to "y", and the exact tag "end" marks the group as
						// an end.
						string[] splitTag = tags[0].Split(':');
						if (splitTag.Length > 1) {
							noteText.sound = splitTag[1];
						}
						if (tags[0].Equals("end")) {
							noteText.end = true;
						}
					}

					// A meta tag closes the current group (only if it has text) and starts a fresh
					// one, so lines after it are not merged with lines before it.
					if (tags.Count > 0 && cs.isTagInMetaList(tags[0])) {

						if (noteText.content.Count > 0) {
							storyNotes.notes.Add(noteText);
						}

						noteText = new NoteContentText();

						NoteContentText note = new NoteContentText();
						note.icon = tags[0];
						note.content.Add(text);
						storyNotes.notes.Add(note);
					} else {
						noteText.content.Add(text);
					}

				}
				if (noteText.content.Count > 0) {
					storyNotes.notes.Add(noteText);
				}

				// Adds the new notes to the running DisplayedTextJSON; the branch above that
				// reuses cached text does not add them again.
				SerialiseVisibleOnScreenContent(storyNotes);

			}

			return storyNotes;
		}

		/// <summary>
		/// Deserialises the cached notes, appends the new ones after them, and stores the result as
		/// JSON again, so the order on screen is kept.
		/// </summary>
		private void SerialiseVisibleOnScreenContent(Notes storyNotes)
		{
			Notes entireDisplayedText = new Notes();
			if (!string.IsNullOrEmpty(DisplayedTextJSON)) {
				Notes displayed = JsonUtility.FromJson<Notes>(DisplayedTextJSON);
				entireDisplayedText.notes.AddRange(displayed.notes);
			}
			if (storyNotes.notes.Count > 0) {
				entireDisplayedText.notes.AddRange(storyNotes.notes);
			}
			DisplayedTextJSON = JsonUtility.ToJson(entireDisplayedText);
		}

		private IEnumerator CreateStoryChoicesViews()
		{

			// Polls once per frame until the notes animation finishes.
			while (!_storyContainerController.isNotesAnimationCompleted) {
				yield return null;
			}

			for (int i = 0; i < cs.Story.currentChoices.Count; i++) {
				Choice choice = cs.Story.currentChoices[i];
				Button button = _storyContainerController.CreateChoiceView(choice);

				// choice is declared inside the loop, so each listener captures its own Choice
				// rather than the last one.
				button.onClick.AddListener(delegate { OnClickChoiceButton(choice); });

				// Choices whose text is exactly "Continue." or "Continue" are created but marked
				// hidden.
				if (choice.text.Equals("Continue.") || choice.text.Equals("Continue")) {
					button.GetComponent<ChoiceView>().isHidden = true;
				}

			}
		}

		private IEnumerator CreateShowAssembleSquadsButton()
		{
			while (!_storyContainerController.isNotesAnimationCompleted) {
				yield return null;
			}

			// The map, assemble-squads and battle coroutines share this button factory and differ
			// only in label and click handler.
			Button button = _storyContainerController.CreateGoToMapButtonView("Make a move.");
			button.onClick.AddListener(ShowAssembleSquads);
		}

		private IEnumerator CreateGoToMapButton()
		{
			while (!_storyContainerController.isNotesAnimationCompleted) {
				yield return null;
			}

			Button button = _storyContainerController.CreateGoToMapButtonView("Make a move.");
			button.onClick.AddListener(ShowMap);
		}

		private IEnumerator CreateToBattleChoiceView()
		{
			while (!_storyContainerController.isNotesAnimationCompleted) {
				yield return null;
			}

			Button choice = _storyContainerController.CreateGoToMapButtonView("To Battle!");
			choice.onClick.AddListener(OnClickToBattleChoiceButton);
		}

		/// <summary>
		/// Plays the checkpoint animation, enables the checkpoint button, and resets the Ink flag
		/// _isCheckPointReached to false.
		/// </summary>
		void onCheckPointReached()
		{
			StartCoroutine(checkPointReachedView.PlayAnimation());
			_tipsView.Show(5);
			_checkPointBtnView.setCheckPointInteractable(true);

			cs.Story.variablesState["_isCheckPointReached"] = false;
		}

		private IEnumerator CreateEndStoryChoicesViews()
		{

			while (!_storyContainerController.isNotesAnimationCompleted) {
				yield return null;
			}

			// The checkpoint restart button is offered only when at least one checkpoint exists.
			// New game and main menu are always added.
			if (CheckpointManager.Instance.CheckpointsStorage.checkpoints.Count > 0) {
				Button checkpointChoice = _storyContainerController.CreateGoToMapButtonView("Restart from available checkpoints.");
				checkpointChoice.onClick.AddListener(ShowCheckpointsManager);
			}

			Button choice = _storyContainerController.CreateGoToMapButtonView("Start a new game.");
			choice.onClick.AddListener(OnClickRestartStoryButton);

			Button choiceMenu = _storyContainerController.CreateGoToMapButtonView("Back to Main menu.");
			choiceMenu.onClick.AddListener(() => {
				UIContainerView.OnMainMenuButtonClick();
			});

		}

		/// <summary>
		/// Applies the choice by its Ink index and renders the result.
		/// </summary>
		public void MakeChoice(Choice choice)
		{
			cs.Story.ChooseChoiceIndex(choice.index);
			RefreshView();
		}

		public void OnClickChoiceButton(Choice choice)
		{
			SoundController.Instance.PlayButtonSound();

			// The choice is passed to the container's ClearChoices coroutine rather than applied
			// here.
			StartCoroutine(_storyContainerController.ClearChoices(choice));
		}

		public void OnClickAssembleSquadsFinishButton(Dictionary<string, int> squads, Choice choice)
		{
			// Clears cached text and the views first. The squad counts are written into Ink before
			// MakeChoice so the continued story sees them; each of the four keys must be in the
			// dictionary or the lookup throws.
			DisplayedTextJSON = null;
			_storyContainerController.ResetContent();
			_storyContainerController.DestroyChoices();

			cs.Story.variablesState["bears"] = squads["bears"];
			cs.Story.variablesState["wolves"] = squads["wolves"];
			cs.Story.variablesState["deer"] = squads["deer"];
			cs.Story.variablesState["foxes"] = squads["foxes"];
			cs.Story.variablesState["_isAssembleSquadsShown"] = false;
			MakeChoice(choice);
		}

		public void OnClickRiddleOKButton(string answer)
		{
			// The answer must equal one of these strings exactly: the comparison is case-sensitive
			// and does not trim spaces.
			string[] possibleAnswers = new string[] {"m", "the letter m", "the letter \"m\"", "letter m", "\"m\"", "'m'"};

			bool hasUserGuessedCorrectly = false;

			for(int i = 0; i < possibleAnswers.Length; i++) {
				if (possibleAnswers[i].Equals(answer)) {
					hasUserGuessedCorrectly = true;
					break;
				}
			}

			if (cs.Story.currentChoices.Count < 2) {
				Debug.LogError("Choices for the riddle in the Ink file are not equal to 2 but are " + cs.Story.currentChoices.Count);
			}

			// Choice 0 is taken for a correct answer and choice 1 otherwise.
			Choice choice = cs.Story.currentChoices[1];
			if (hasUserGuessedCorrectly) choice = cs.Story.currentChoices[0];

			DisplayedTextJSON = null;
			_storyContainerController.DestroyChoices();

			// Cleared before MakeChoice so RefreshView does not take the riddle branch again.
			cs.Story.variablesState["_isRiddleShown"] = false;
			MakeChoice(choice);
		}

		public void OnClickMapChoiceButton(Choice choice)
		{
			// Clear the story notes cached data
			DisplayedTextJSON = null;

			_storyContainerController.ResetContent();
			_storyContainerController.DestroyChoices();
			MakeChoice(choice);
		}

		public void OnClickToBattleChoiceButton()
		{
			// The click is ignored unless LoadingScreenController.Progress is exactly 0.
			if (LoadingScreenController.Progress != 0f) {
				return;
			}

			// A replay restores the saved pre-battle Ink state (when one is stored) and clears the
			// replay flag. Otherwise the current state is saved so a later replay can return to
			// it.
			if (cs.IsReplayBattle) {
				if (!Main.Instance.LocalStorage.preBattleState.Equals(String.Empty)) {
					cs.Story.state.LoadJson(Main.Instance.LocalStorage.preBattleState);
				}
				cs.Story.variablesState["_isReplayBattle"] = false;
			} else if (cs.Story != null) {
				Main.Instance.LocalStorage.preBattleState = cs.Story.state.ToJson();
			}

			StartCoroutine(LoadingScreenController.InitLoadingScreen(Main.Instance.LoadBattleAsync(cs.BattleLocation.ToString())));
		}

		public void OnClickRestartStoryButton()
		{
			Main.Instance.ChangeState(GameState.NEW_GAME);
			Main.Instance.LoadStory();
		}

		public void OnClickMapChoiceFlag(Choice choice)
		{
			DisplayedTextJSON = null;
			_storyContainerController.ResetContent();
			_storyContainerController.DestroyChoices();
			// Unlike OnClickMapChoiceButton, this sets _isMapShown to false after choosing and
			// before RefreshView reads it.
			cs.Story.ChooseChoiceIndex(choice.index);
			cs.Story.variablesState["_isMapShown"] = false;
			RefreshView();

		}

		private void ShowMap()
		{
			SoundController.Instance.PlayButtonSound();
			HideStoryAndShowMap();

			// Fits the camera to the flags that CreateMapChoicesView made visible.
			ProCamera2D.Instance.GetComponent<TableTopCamera>().AddChoiceTargetsToMapAndZoomToFit(mapChoicesContainerView.VisibleMapChoices);
		}

		private void CreateAssembleSquadsView(List<Choice> currentChoices) {
			// Exactly one Ink choice is expected; each call creates a new, hidden view that stays
			// hidden until ShowAssembleSquads is invoked from the button.
			if (currentChoices.Count != 1) {
				Debug.LogError("Error! The choice from Ink for Squads Assemble screen is missing or is not set for some reason!");
				return;
			}

			if (SystemInfo.deviceType == DeviceType.Handheld) _assembleSquads = Instantiate(assembleSquadsViewPrefabMobile);
			else _assembleSquads = Instantiate(assembleSquadsViewPrefab);
			_assembleSquads.transform.SetParent(canvasTransform, false);
			_assembleSquads.isVisible = false;

			foreach (Choice assembleSquadsChoice in currentChoices) {
				_assembleSquads.assembleSquadsDialogueView.Choice = assembleSquadsChoice;
				break;
			}
		}

		private void ShowAssembleSquads() {
			_assembleSquads.Show();
		}

		public void OnClickChoiceViewCheckpointChoice(string storyKnotPath)
		{
			// Ignored while notes or choices are still animating.
			if (!_storyContainerController.isNotesAnimationCompleted || _storyContainerController.IsChoiceAnimated())
				return;

			cs.ResetStoryToCheckpoint(storyKnotPath);


			// If the checkpoint stored notes, they become the cached text and are marked as seen;
			// otherwise the cache is cleared and RefreshView shows the placeholder when the story
			// cannot continue.
			if (!String.IsNullOrEmpty(CheckpointManager.Instance.GetCheckpointByStoryKnotID(storyKnotPath).notesStateJSON.ToString())) {
				DisplayedTextJSON = CheckpointManager.Instance.GetCheckpointByStoryKnotID(storyKnotPath).notesStateJSON;
				_storyContainerController.IsTextAlreadySeen = true;
			} else {
				DisplayedTextJSON = null;
			}
			_storyContainerController.ResetContent();
			_storyContainerController.DestroyChoices();

			mapChoicesContainerView.HideAllMapChoices();

			RefreshView();

			// The jump happens after RefreshView, so the figure lands on the checkpoint's vertex
			// even though RefreshView rebuilt the flags.
			PlayerFigureController.JumpToVertex(MapMaster.GetVertexIDByName(storyKnotPath));

			if (mapChoicesContainerView.VisibleMapChoices.Length == 0) {
				PlayerController.Instance.EnableGlow();
			} else {
				PlayerController.Instance.DisableGlow();
			}

			ProCamera2D.Instance.GetComponent<TableTopCamera>().AddChoiceTargetsToMapAndZoomToFit(mapChoicesContainerView.VisibleMapChoices);
		}

		private void CreateMapChoicesView(List<Choice> currentChoices)
		{
			// With no choices nothing is changed, including the flags already shown.
			if (currentChoices.Count <= 0) {
				Debug.LogWarning("Warning! There are no choices left! It must be the end of the story.");
				return;
			}
			mapChoicesContainerView.HideAllMapChoices();

			for (int i = 0; i < currentChoices.Count; i++) {
				Choice choice = currentChoices[i];
				bool flagFound = false;

				// Choices are matched to flags by comparing choice.text with pathToKnot; every
				// matching flag is shown, made clickable and bound to the choice, and a choice
				// with no flag only logs a warning.
				foreach (MapChoiceView flag in mapChoicesContainerView.MapChoices) {
					if (choice.text.Equals(flag.pathToKnot)) {
						flag.canvasGroup.alpha = 1f;
						flag.collider2d.enabled = true;
						flag.attachedChoice = choice;
						flagFound = true;
						flag.AdjustFont();
					}
				}

				if (!flagFound) {
					Debug.LogWarning("Warning! There is no map flag found for inky knot === " + choice.text + "=== !");
				}
			}
		}

		public void AdjustUIContainerFont()
		{
			UIContainerView.AdjustFont();
		}

		public void AdjustMapChoicesFont()
		{
			mapChoicesContainerView.AdjustFont();
		}

		private void OnDestroy()
		{
			// Saves the displayed text on teardown, and the Ink state only when a story exists,
			// into LocalStorage for a later resume.
			Main.Instance.LocalStorage.displayedNotesJson = DisplayedTextJSON;
			if (cs.Story != null) {
				Main.Instance.LocalStorage.storyState = cs.Story.state.ToJson();
			}
		}

		private string displayedTextJSON;
		private bool _isCheckpointSaved;
	}
}
