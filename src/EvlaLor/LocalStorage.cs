/*
 * Wraps Unity PlayerPrefs in typed properties, with one key per value. Getters read with a default
 * and setters write straight through, so nothing is cached and each read sees the last write.
 * Several JSON getters report stored empty-object strings as string.Empty, so callers test a
 * single empty case. DeleteAll wipes every key but settings, achievements and the six hint ints.
 * Save flushes pending writes to disk.
 */
using UnityEngine;

namespace EvlaLor
{
	public class LocalStorage : MonoBehaviour
	{
		/// <summary>
		/// Returned by lastMapLocation and lastActiveKnot when their keys were never written.
		/// </summary>
		const string PROLOGUE = "prologue";

		// independent of global settings
		const string STORY_STATE = "state";
		const string DISPLAYED_NOTES_JSON = "displayedNotesJson"; // Story progression
		const string LAST_ACTIVE_KNOT = "lastActiveKnot";
		const string LAST_MAP_LOCATION = "lastMapLocation";

		const string PLAYER_X = "playerX";
		const string PLAYER_Y = "playerY";
		const string PLAYER_Z = "playerZ";
		const string PLAYER_POSITION = "playerPosition"; // JSON

		// one setting == global settings
		const string SETTINGS_JSON = "settings";

		const string PRE_BATTLE_STATE = "preBattleState";
		const string CHECKPOINT_STATE = "checkpointState";

		const string CHECKPOINTS_JSON = "checkpoints";

		const string ACHIEVEMENTS_JSON = "achievements";
		const string HINT_MOVEMENT = "hintMovement";
		const string HINT_COMBAT_MOVEMENT = "hintCombatMovement";
		const string HINT_COMBAT_ENDTURN = "hintCombatEndTurn";
		const string HINT_COMBAT_ATTACK = "hintCombatAttack";
		const string HINT_CLICK_PLAYER = "hintClickPlayer";
		const string HINT_CHECKPOINTS = "hintCheckpoints";

		// Story progression, describes which note is topmost and should generate a list of all notes.
		const string NOTE_INDEX = "noteIndex";

		// Menu & Map
		const string CURRENT_OST_TRACK = "currentOSTTrack";

		public int currentOstTrack
		{
			get
			{
				// A missing key reads as track 0.
				return PlayerPrefs.GetInt(CURRENT_OST_TRACK, 0);
			}
			set
			{
				PlayerPrefs.SetInt(CURRENT_OST_TRACK, value);
			}
		}

		public int noteIndex
		{
			get
			{
				// A missing key reads as note index 0.
				return PlayerPrefs.GetInt(NOTE_INDEX, 0);
			}
			set
			{
				PlayerPrefs.SetInt(NOTE_INDEX, value);
			}
		}

		public int hintMovement
		{
			get
			{
				// No default is passed, so an absent hint key reads as 0. The same holds for every
				// hint below.
				return PlayerPrefs.GetInt(HINT_MOVEMENT);
			}
			set
			{
				PlayerPrefs.SetInt(HINT_MOVEMENT, value);
			}
		}

		public int hintCombatMovement
		{
			get
			{
				return PlayerPrefs.GetInt(HINT_COMBAT_MOVEMENT);
			}
			set
			{
				PlayerPrefs.SetInt(HINT_COMBAT_MOVEMENT, value);
			}
		}

		public int hintCombatEndTurn
		{
			get
			{
				return PlayerPrefs.GetInt(HINT_COMBAT_ENDTURN);
			}
			set
			{
				PlayerPrefs.SetInt(HINT_COMBAT_ENDTURN, value);
			}
		}

		public int hintCombatAttack
		{
			get
			{
				return PlayerPrefs.GetInt(HINT_COMBAT_ATTACK);
			}
			set
			{
				PlayerPrefs.SetInt(HINT_COMBAT_ATTACK, value);
			}
		}

		public int hintClickPlayer
		{
			get
			{
				return PlayerPrefs.GetInt(HINT_CLICK_PLAYER);
			}
			set
			{
				PlayerPrefs.SetInt(HINT_CLICK_PLAYER, value);
			}
		}

		public int hintCheckpoints
		{
			get
			{
				return PlayerPrefs.GetInt(HINT_CHECKPOINTS);
			}
			set
			{
				PlayerPrefs.SetInt(HINT_CHECKPOINTS, value);
			}
		}

		public float playerX
		{
			get
			{
				// An absent coordinate key reads as 0f. The same holds for playerY and playerZ.
				return PlayerPrefs.GetFloat(PLAYER_X);
			}
			set
			{
				PlayerPrefs.SetFloat(PLAYER_X, value);
			}
		}

		public float playerY
		{
			get
			{
				return PlayerPrefs.GetFloat(PLAYER_Y);
			}
			set
			{
				PlayerPrefs.SetFloat(PLAYER_Y, value);
			}
		}

		public float playerZ
		{
			get
			{
				return PlayerPrefs.GetFloat(PLAYER_Z);
			}
			set
			{
				PlayerPrefs.SetFloat(PLAYER_Z, value);
			}
		}

		/// <summary>
		/// No single key holds this vector. It is built from the three float keys, and setting
		/// (1.5, 0, -2) writes playerX=1.5, playerY=0 and playerZ=-2 as separate keys.
		/// </summary>
		public Vector3 playerPosition
		{
			get
			{
				return new Vector3(playerX, playerY, playerZ);
			}
			set
			{
				playerX = value.x;
				playerY = value.y;
				playerZ = value.z;
			}
		}

		public string storyState
		{
			get
			{
				// Empty when unset, and Main.isResumeAvailable treats any non-empty value as a
				// resumable game.
				return PlayerPrefs.GetString(STORY_STATE, string.Empty);
			}
			set
			{
				PlayerPrefs.SetString(STORY_STATE, value);
			}
		}

		public string preBattleState
		{
			get
			{
				return PlayerPrefs.GetString(PRE_BATTLE_STATE, string.Empty);
			}
			set
			{
				PlayerPrefs.SetString(PRE_BATTLE_STATE, value);
			}
		}

		public string checkpointState
		{
			get
			{
				string value = PlayerPrefs.GetString(CHECKPOINT_STATE, string.Empty);
				// "{}" is what an object with no set fields serializes to. It is reported as empty
				// so callers only need to check for string.Empty.
				if (value.Equals("{}"))
					return string.Empty;
				else
					return value;
			}
			set
			{
				PlayerPrefs.SetString(CHECKPOINT_STATE, value);
			}
		}

		public string displayedNotesJson
		{
			get
			{
				string value = PlayerPrefs.GetString(DISPLAYED_NOTES_JSON, string.Empty);
				// Two forms count as empty: a bare "{}" and an object whose notes array has no
				// entries.
				if (value.Equals("{}"))
					return string.Empty;
				else if (value.Equals("{\"notes\":[]}"))
				{
					return string.Empty;
				}

				return value;
			}
			set
			{
				PlayerPrefs.SetString(DISPLAYED_NOTES_JSON, value);
			}
		}

		public string lastMapLocation
		{
			get
			{
				// Before any write this returns the prologue knot name.
				return PlayerPrefs.GetString(LAST_MAP_LOCATION, PROLOGUE);
			}
			set
			{
				PlayerPrefs.SetString(LAST_MAP_LOCATION, value);
			}
		}

		public string lastActiveKnot
		{
			get
			{
				return PlayerPrefs.GetString(LAST_ACTIVE_KNOT, PROLOGUE);
			}
			set
			{
				PlayerPrefs.SetString(LAST_ACTIVE_KNOT, value);
			}
		}

		public string settingsJSON
		{
			get
			{
				string value = PlayerPrefs.GetString(SETTINGS_JSON, string.Empty);
				if (value.Equals("{}"))
					return string.Empty;
				else
					return value;
			}
			set
			{
				PlayerPrefs.SetString(SETTINGS_JSON, value);
			}
		}

		public string achievementsJSON
		{
			get
			{
				string value = PlayerPrefs.GetString(ACHIEVEMENTS_JSON, string.Empty);
				if (value.Equals("{}"))
					return string.Empty;
				else
					return value;
			}
			set
			{
				PlayerPrefs.SetString(ACHIEVEMENTS_JSON, value);
			}
		}

		public string checkpointsJSON
		{
			get
			{
				string value = PlayerPrefs.GetString(CHECKPOINTS_JSON, string.Empty);
				// An empty Checkpoints object serializes to {"checkpoints":[]}. Mapping that to
				// empty lets CheckpointManager.Start's IsNullOrEmpty test skip parsing when no
				// checkpoints were ever added.
				if (value.Equals("{}"))
					return string.Empty;
				else if (value.Equals("{\"checkpoints\":[]}"))
					return string.Empty;
				else
					return value;
			}
			set
			{
				PlayerPrefs.SetString(CHECKPOINTS_JSON, value);
			}
		}

		/// <summary>
		/// PlayerPrefs.DeleteAll removes every key, so the values to keep are read first and
		/// written back after. Hint keys that never existed come back as explicit 0 entries. A
		/// stored "{}" for settings or achievements comes back as an empty string, because the
		/// getter reports it as empty.
		/// </summary>
		public void DeleteAll()
		{
            // Save and restore only the values we want to be persistent.
            string settingsJSON = this.settingsJSON;
            string achievements = this.achievementsJSON;
            int hintMvmt = this.hintMovement; 
            int hintMvmtCbt = this.hintCombatMovement;
            int hintEndTrn = this.hintCombatEndTurn;
            int hintAtk = this.hintCombatAttack;
            int hintClkPlayer = this.hintClickPlayer;
            int hintCheckpoints = this.hintCheckpoints;
			// From here until the writes below finish, only the locals hold the kept values.
			PlayerPrefs.DeleteAll();
            this.settingsJSON = settingsJSON;
            this.achievementsJSON = achievements;
            this.hintMovement = hintMvmt;
            this.hintCombatMovement = hintMvmtCbt;
            this.hintCombatEndTurn = hintEndTrn;
            this.hintCombatAttack = hintAtk;
            this.hintClickPlayer = hintClkPlayer;
            this.hintCheckpoints = hintCheckpoints;
        }

		/// <summary>
		/// Only the checkpoints key is removed. A live CheckpointManager writes its in-memory list
		/// back to this key when destroyed, because its OnDestroy calls StoreCheckpoints.
		/// </summary>
		public void DeleteCheckpoints()
		{
			Debug.Log("deleted");
			PlayerPrefs.DeleteKey(CHECKPOINTS_JSON);
		}

		/// <summary>
		/// Clears achievements and four hint keys. hintClickPlayer and hintCheckpoints are left in
		/// place.
		/// </summary>
		public void DeleteAchievements()
		{
			PlayerPrefs.DeleteKey(ACHIEVEMENTS_JSON);

			// Also the in-game tutorial hints.
			PlayerPrefs.DeleteKey(HINT_MOVEMENT);
			PlayerPrefs.DeleteKey(HINT_COMBAT_MOVEMENT);
			PlayerPrefs.DeleteKey(HINT_COMBAT_ENDTURN);
			PlayerPrefs.DeleteKey(HINT_COMBAT_ATTACK);
		}

		/// <summary>
		/// Saves all your changed to LocalStorage if game close.
		/// </summary>
		public void Save()
		{
			// PlayerPrefs writes stay in memory until saved. This forces them to disk now.
			PlayerPrefs.Save();
		}
	}
}
