/*
 * Holds the character sheet's Ink story: two Story objects parsed from the same compiled JSON
 * asset, the gold, life and glory stats with change events, and flags for the map, squad assembly
 * and battle screens. InitStory is the entry point. It writes initial values, optionally writes
 * debug values, then reloads saved story state from local storage when the game is resuming,
 * unless a battle is in debug mode. After that it attaches variable observers and pushes UI and
 * achievement values. ResetStoryToCheckpoint follows the same order but loads state from a
 * checkpoint keyed by story knot, and the empty virtual Set* hooks do nothing unless overridden.
 */
using UnityEngine;
using Ink.Runtime;
using System.Collections.Generic;
using System;

namespace EvlaLor
{
    public class CharacterSheetController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to whichever instance awoke last.
        /// </summary>
        public static CharacterSheetController Instance;

        public const string PROLOGUE = "prologue";

        // Story volatile variables
        [SerializeField] private TextAsset inkJSONAsset;
        /// <summary>
        /// Main story runtime, whose state is replaced by local storage or checkpoint JSON and
        /// which carries the variable observers.
        /// </summary>
        protected Story _story;

        [SerializeField] private int _gold;
        [SerializeField] private int _life;
        [SerializeField] private int _maxLife;
        [SerializeField] private int _glory;
        [SerializeField] private int _maxGlory;
        private bool _isMapShown;
        private bool _isAssembleSquadsShown;
        private bool _isBattle;
        private bool _isReplayBattle;

        // Game vars for test purposes
        [Header("Game vars for test purposes (editor only)")]
        public bool isDebug;

        // Checkpoint and saving variables
        public Achievement Achievements = new Achievement();
        /// <summary>
        /// Built from the same JSON in Awake but as a separate Story, so changes to _story do not
        /// reach it.
        /// </summary>
        private Story _dbStory;
        private InkList _battleLocations = new InkList();

        /// <summary>
        /// Defaults to the prologue knot and is serialized, so a scene can set another starting
        /// knot in the inspector.
        /// </summary>
        [SerializeField] protected string _currentKnotPath = PROLOGUE;
        protected StoryState StoryState = StoryState.STORY;

        public Story Story { get { return _story; } }


        public int Gold { get { return _gold; } set { _gold = value; } }
        /// <summary>
        /// The setter stores the value first and then raises OnLifeChange with it, even when the
        /// value is unchanged.
        /// </summary>
        public int Life
        {
            get { return _life; }
            set
            {
                _life = value;
                if (OnLifeChange != null)
                    OnLifeChange(_life);
            }
        }
        public int MaxLife { get { return _maxLife; } set { _maxLife = value; } }

        /// <summary>
        /// Same pattern as Life: the value is stored, then OnGloryChange is raised with it.
        /// </summary>
        public int Glory
        {
            get { return _glory; }
            set
            {
                _glory = value;
                if (OnGloryChange != null)
                    OnGloryChange(_glory);
            }
        }
        public int MaxGlory { get { return _maxGlory; } set { _maxGlory = value; } }

        public delegate void OnLifeChangeDelegate(int newVal);
        public delegate void OnGloryChangeDelegate(int newVal);
        public delegate void OnCheckpointReachedDelegate();

        public event OnLifeChangeDelegate OnLifeChange;
        public event OnGloryChangeDelegate OnGloryChange;
        public event OnCheckpointReachedDelegate OnCheckpointReached;

        public string CurrentKnotPath { get { return _currentKnotPath; } set { _currentKnotPath = value; } }
        public bool IsMapShown { get { return _isMapShown; } set { _isMapShown = value; } }
        public bool IsAssembleSquadsShown { get { return _isAssembleSquadsShown; } set { _isAssembleSquadsShown = value; } }
        public bool IsBattle { get { return _isBattle; } set { _isBattle = value; } }
        public bool IsReplayBattle { get { return _isReplayBattle; } set { _isReplayBattle = value; } }
        public InkList BattleLocation { get { return _battleLocations; } set { _battleLocations = value; } }
        public Story DBStory { get { return _dbStory; } }

        void Awake()
        {
            Instance = this;

            if (Instance == null)
            {
                Instance = this;
            }
            else // Should only be null once.
                if (Instance != this)
                Destroy(gameObject);

            // Both stories parse inkJSONAsset.text, so the asset must be assigned in the inspector
            // before Awake runs.
            _story = new Story(inkJSONAsset.text);
            _dbStory = new Story(inkJSONAsset.text);
        }

        public virtual void SetVarObservers()
        {
            // Ink passes the new value as an object; the cast expects an integer variable, and
            // only the value 1 counts as reaching a checkpoint.
            _story.ObserveVariable("_isCheckPointReached", (varName, newValue) =>
            {
                bool isCheckPointReached = (int)newValue == 1;
                if (isCheckPointReached)
                {
                    Debug.Log("Checkpoint Saved.");
                    // Saving runs before OnCheckpointReached, so listeners already see
                    // IsCheckpointSaved set.
                    SaveCheckPoint();
                    if (OnCheckpointReached != null)
                        OnCheckpointReached();
                }
            });
        }
        /// <summary>
        /// Unity's JsonUtility writes only public and [SerializeField] fields of a serializable
        /// type.
        /// </summary>
        protected string SerializeAchievements(Achievement achievements)
        {
            return JsonUtility.ToJson(achievements);
        }

        protected virtual void SetStoryState(string storyState)
        { }


        /// <summary>
        /// The list is rebuilt on each call and matched exactly and case-sensitively: for example,
        /// "glory" returns true while "Glory" returns false.
        /// </summary>
        public bool isTagInMetaList(string tag) // Search for all meta variables, I want to avoid saving it as achievements and things like that.
        {
            bool isTagInList = false;

            List<string> metaTags = new List<string> {
                "money",
                "skill",
                "life",
                "time",
                "wounded",
                "glory",
                "ach_dark_regiments",
                "ach_oakleaf",
                "ach_defeat_ikarion",
                "ach_offhand_sword",
                "ach_offhand_hammer",
                "ach_offhand_dagger",
                "ach_fleet_bella",
                "ach_fleet_slaves",
                "ach_fleet_corsairs",
                "ach_executor",
                "ach_untouchable",
                "ach_fire_trap",
                "ach_diplomacy",
                "ach_big_stick",
                "ach_warlord",
                "ach_noble_savage",
                "ach_paragon",
                "ach_skill_strength",
                "ach_skill_agility",
                "ach_skill_speech",
                "ach_skill_science",
                "ach_skill_insight",
                "ach_skill_self_control",
                "ach_troops",
                "ach_outremer_barazei",
                "ach_outremer_zin",
                "ach_coalhorn_pitmen",
                "ach_coalhorn_horned",
                "ach_powder_keg",
                "ach_uphold_the_law",
                "ach_ambush",
                "ach_cooperation",
                "ach_dirty_mandrake",
                "ach_elementary",
                "ach_fire",
                "ach_no_armor",
                "ach_protect_and_serve",
                "ach_red_champion",
                "ach_spend_it_all",
                "ach_swift_justice"
            };

            if (metaTags.Contains(tag))
                isTagInList = true;
            return isTagInList;

        }

        /// <summary>
        /// Takes the knot from the first choice's sourcePath by cutting at the first dot; for
        /// example, "village.3.c-0" gives "village". It returns null when there are no choices.
        /// </summary>
        private string GetCurrentKnot()
        {
            if (_story.currentChoices.Count > 0)
            {
                Choice choice = _story.currentChoices[0];
                return choice.sourcePath.Substring(0, choice.sourcePath.IndexOf("."));
            }
            return null;
        }

        public virtual void SetInitialUIValues() { }

        public virtual void SetInitialStoryValue() { }

        public virtual void SetAchievementValues() { }

        public virtual void SetDebugValues() { }

        /// <summary>
        /// Only pending choices are checked, not canContinue, so text still waiting to be continued
        /// does not keep the story open.
        /// </summary>
        public bool IsEndOfStory()
        {
            if (_story.currentChoices.Count > 0)
                return false;
            else
                return true;
        }
        
        

        /// <summary>
        /// Order matters here. Initial and debug values come first so that a loaded saved state
        /// overwrites them. Observers are attached after loading, so the load cannot fire the
        /// checkpoint callback, and _isDebug is cleared last, over both.
        /// </summary>
        public void InitStory()
        {
            SetInitialStoryValue();
            if (isDebug)
                SetDebugValues();
            // If is resuming game, load from local storage. If not, start new game from beginning.
            if (Main.Instance.CurrentState == GameState.RESUME_GAME)
            {
                // If it's not a new battle, then we need to load from checkpoint
                if (BattleController.Instance != null)
                {
                    if (!BattleController.Instance.isBattleDebug)
                        LoadStoryFromLocalStorage();
                }
                else
                    LoadStoryFromLocalStorage();
            }
            SetVarObservers();
            SetInitialUIValues();
            SetAchievementValues();
            _story.variablesState["_isDebug"] = false;
        }

        /// <summary>
        /// Unlike InitStory, this skips the debug and achievement hooks and attaches observers only
        /// when Main.Instance.IsMurk is false.
        /// </summary>
        public void ResetStoryToCheckpoint(string storyKnot)
        {
            SetInitialStoryValue();
            LoadCheckPoint(storyKnot);
            if (!Main.Instance.IsMurk)
                SetVarObservers();
            SetInitialUIValues();
            _story.variablesState["_isDebug"] = false;
        }

        

        /// <summary>
        /// Sets StoryController.Instance.IsCheckpointSaved; when the story is null it only logs a
        /// warning.
        /// </summary>
        protected void SaveCheckPoint()
        {
            if (_story != null)
            {

                StoryController.Instance.IsCheckpointSaved = true;

            }
            else
            {
                Debug.LogWarning("Story is null but attempting to store it as new checkpoint!");
            }
        }

        /// <summary>
        /// The checkpoint is looked up twice, once to test and once to load its storyStateJSON; a
        /// missing entry keeps the current state and logs a warning.
        /// </summary>
        private void LoadCheckPoint(string locationName)
        {
            if (CheckpointManager.Instance.GetCheckpointByStoryKnotID(locationName) != null)
                _story.state.LoadJson(CheckpointManager.Instance.GetCheckpointByStoryKnotID(locationName).storyStateJSON);
            else
                Debug.LogWarning("There is no checkpoint stored for location: " + locationName);
        }

        public void LoadStoryFromLocalStorage()
        {
            // An empty stored string means nothing was saved, so the story keeps whatever state it
            // already has.
            if (!Main.Instance.LocalStorage.storyState.Equals(string.Empty)) // Local storage has story
                _story.state.LoadJson(Main.Instance.LocalStorage.storyState);
        }


    }
}
