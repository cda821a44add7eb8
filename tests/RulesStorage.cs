/*
 * Checks LocalStorage's property rules and CheckpointManager's list handling on a fresh Main from
 * RulesBase. A JSON property given an empty object, or the JSON of an empty Notes or Checkpoints,
 * must read back as an empty string, while any other JSON is kept exactly. DeleteAll clears play
 * state but keeps settings, achievements and all six hint flags, and DeleteAchievements clears
 * achievements together with four of those hints. Checkpoints are keyed by story knot: adding one
 * for a knot already held replaces its state and notes but keeps its first location. After
 * StoreCheckpoints, a new manager reads back the same list in the same order.
 */
using EvlaLor;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>LocalStorage's "{}" readings and kept keys, and CheckpointManager's add-or-replace.</summary>
	public class RulesStorage : RulesBase
	{
		[Fact]
		public void EmptyJsonReadsAsNothingSaved()
		{
			LocalStorage storage = NewMain().LocalStorage;
			storage.checkpointState = "{}";
			storage.displayedNotesJson = "{}";
			storage.settingsJSON = "{}";
			storage.achievementsJSON = "{}";
			storage.checkpointsJSON = "{}";
			// All five properties follow the same rule: "{}" written is "" read.
			Assert.Equal("", storage.checkpointState);
			Assert.Equal("", storage.displayedNotesJson);
			Assert.Equal("", storage.settingsJSON);
			Assert.Equal("", storage.achievementsJSON);
			Assert.Equal("", storage.checkpointsJSON);

			// What StoryController and CheckpointManager store when they hold nothing reads as nothing.
			storage.displayedNotesJson = JsonUtility.ToJson(new Notes());
			storage.checkpointsJSON = JsonUtility.ToJson(new Checkpoints());
			Assert.Equal("", storage.displayedNotesJson);
			Assert.Equal("", storage.checkpointsJSON);

			// A non-empty checkpoint list is stored and returned character for character.
			storage.checkpointsJSON = "{\"checkpoints\":[{\"storyKnot\":\"k\"}]}";
			Assert.Equal("{\"checkpoints\":[{\"storyKnot\":\"k\"}]}", storage.checkpointsJSON);
		}

		[Fact]
		public void DeleteAllKeepsSettingsAchievementsAndHints()
		{
			LocalStorage storage = NewMain().LocalStorage;
			storage.settingsJSON = "{\"fontSizeValue\":2}";
			storage.achievementsJSON = "{\"ACH_FIRE\":true}";
			storage.hintMovement = 1;
			storage.hintCombatMovement = 1;
			storage.hintCombatEndTurn = 1;
			storage.hintCombatAttack = 1;
			storage.hintClickPlayer = 1;
			storage.hintCheckpoints = 1;
			storage.storyState = "{\"knot\":\"woods\"}";
			storage.preBattleState = "{\"knot\":\"camp\"}";
			storage.displayedNotesJson = "{\"notes\":[{}]}";
			storage.checkpointsJSON = "{\"checkpoints\":[{}]}";
			storage.lastActiveKnot = "woods";
			storage.playerPosition = new Vector3(1, 2, 3);
			storage.noteIndex = 4;

			// DeleteAll runs once, after every field has been given a non-default value, so each
			// assertion below shows what was kept or reset.
			storage.DeleteAll();

			Assert.Equal("{\"fontSizeValue\":2}", storage.settingsJSON);
			Assert.Equal("{\"ACH_FIRE\":true}", storage.achievementsJSON);
			Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { storage.hintMovement, storage.hintCombatMovement,
				storage.hintCombatEndTurn, storage.hintCombatAttack, storage.hintClickPlayer, storage.hintCheckpoints });
			Assert.Equal("", storage.storyState);
			Assert.Equal("", storage.preBattleState);
			Assert.Equal("", storage.displayedNotesJson);
			Assert.Equal("", storage.checkpointsJSON);
			// The last active knot goes back to "prologue", not to an empty string. The player
			// position goes back to zero, and so does the note index.
			Assert.Equal("prologue", storage.lastActiveKnot);
			Assert.Equal(Vector3.zero, storage.playerPosition);
			Assert.Equal(0, storage.noteIndex);

			// Resetting achievements also resets the combat and movement hints, not the other two.
			storage.DeleteAchievements();
			Assert.Equal("", storage.achievementsJSON);
			// The array order is movement, combat movement, end turn, attack, click player,
			// checkpoints, so only the last two keep their 1.
			Assert.Equal(new[] { 0, 0, 0, 0, 1, 1 }, new[] { storage.hintMovement, storage.hintCombatMovement,
				storage.hintCombatEndTurn, storage.hintCombatAttack, storage.hintClickPlayer, storage.hintCheckpoints });
			Assert.Equal("{\"fontSizeValue\":2}", storage.settingsJSON);
		}

		[Fact]
		public void CheckpointOfTheSameKnotReplacesStateAndNotes()
		{
			NewMain();
			var manager = new GameObject("Checkpoints").AddComponent<CheckpointManager>();
			// The list is read only after one StandIn.Frame call, and it must be empty because
			// nothing has been stored yet.
			StandIn.Frame();
			Assert.Empty(manager.CheckpointsStorage.checkpoints);

			manager.AddCheckpoint(new Checkpoint("Camp", "camp", "state1", "notes1"));
			manager.AddCheckpoint(new Checkpoint("Woods", "woods", "state2", "notes2"));
			manager.AddCheckpoint(new Checkpoint("Camp again", "camp", "state3", "notes3"));
			// Three adds over two distinct knots leave two entries: the second camp add replaced
			// the first instead of appending.
			Assert.Equal(2, manager.CheckpointsStorage.checkpoints.Count);
			Checkpoint camp = manager.GetCheckpointByStoryKnotID("camp");
			// The location stays "Camp" from the first add, while state and notes take the
			// replacing checkpoint's values.
			Assert.Equal(("Camp", "state3", "notes3"), (camp.location, camp.storyStateJSON, camp.notesStateJSON));

			StandIn.TakeLog();
			// An unknown knot returns null and logs a warning that names the knot.
			Assert.Null(manager.GetCheckpointByStoryKnotID("mill"));
			Assert.Contains(StandIn.TakeLog(), l => l.StartsWith("warning:") && l.Contains("mill"));

			// Stored, they come back in a later scene's manager as they were.
			manager.StoreCheckpoints();
			var next = new GameObject("Checkpoints").AddComponent<CheckpointManager>();
			StandIn.Frame();
			// Order is that of the first add for each knot, so the replaced camp entry stays ahead
			// of woods.
			Assert.Equal(new[] { "camp", "woods" }, next.CheckpointsStorage.checkpoints.ConvertAll(c => c.storyKnot));
			Assert.Equal("notes2", next.GetCheckpointByStoryKnotID("woods").notesStateJSON);
		}
	}
}
