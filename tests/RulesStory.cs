using System.Reflection;
using EvlaLor;
using Ink.Runtime;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Notes built from the story's tags, the saved notes JSON, the save-version check and Murk's achievements.</summary>
	public class RulesStory : RulesBase
	{
		const string NotesStory = @"{ ""variables"": { ""money"": 0 }, ""knots"": { ""k"": [
			""The bell tolls. # sfx:bell"",
			""You find a purse. # money"",
			""   "",
			""The road ends here. # end"",
			{ ""choice"": ""Go on"", ""to"": ""k"" } ] } }";

		static Notes CreateNotes(StoryController story)
		{
			return (Notes)typeof(StoryController).GetMethod("CreateStoryContentNotes", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(story, null);
		}

		[Fact]
		public void NotesSplitAtMetaTagsAndAddToTheSavedJson()
		{
			var go = new GameObject("Story");
			go.SetActive(false); // StoryController.Awake would build the whole screen
			StoryController story = go.AddComponent<StoryController>();
			CharacterSheetController sheet = go.AddComponent<CharacterSheetController>();
			Wire(sheet, typeof(CharacterSheetController), "_story", new Story(NotesStory));
			var saved = new Notes();
			saved.notes.Add(new NoteContentText { content = { "Earlier." } });
			story.DisplayedTextJSON = JsonUtility.ToJson(saved);

			Notes notes = CreateNotes(story);

			// Text before a meta line is its own note; the meta line gets an icon note; blank lines vanish.
			Assert.Equal(3, notes.notes.Count);
			Assert.Equal(new[] { "The bell tolls." }, notes.notes[0].content);
			Assert.Equal(("bell", "", false), (notes.notes[0].sound, notes.notes[0].icon, notes.notes[0].end));
			Assert.Equal(new[] { "You find a purse." }, notes.notes[1].content);
			Assert.Equal("money", notes.notes[1].icon);
			Assert.Equal(new[] { "The road ends here." }, notes.notes[2].content);
			Assert.True(notes.notes[2].end);

			// The saved JSON holds what was shown before plus the new notes.
			Notes all = JsonUtility.FromJson<Notes>(story.DisplayedTextJSON);
			Assert.Equal(new[] { "Earlier.", "The bell tolls.", "You find a purse.", "The road ends here." },
				all.notes.ConvertAll(n => n.content[0]));

			// A story already at its choices (a resume) shows the saved notes again and saves nothing new.
			string json = story.DisplayedTextJSON;
			Assert.Equal(4, CreateNotes(story).notes.Count);
			Assert.Equal(json, story.DisplayedTextJSON);
			story.DisplayedTextJSON = null;
			Notes loaded = CreateNotes(story);
			Assert.Single(loaded.notes);
			Assert.Contains("Game state loaded.", loaded.notes[0].content[0]);
		}

		static VersionControl CheckSave(string storyState)
		{
			NewMain().LocalStorage.storyState = storyState;
			var go = new GameObject("Menu");
			go.SetActive(false);
			VersionControl check = go.AddComponent<VersionControl>();
			Wire(check, typeof(VersionControl), "inkJSONAsset", StoryFile("EvlaLor.json"));
			go.SetActive(true);
			StandIn.Frame();
			return check;
		}

		[Fact]
		public void SaveOfAnotherStoryVersionOrCorruptIsInvalid()
		{
			var played = new Story(StoryFile("EvlaLor.json").text);
			while (played.canContinue)
				played.Continue();
			played.ChooseChoiceIndex(0);
			Assert.True(CheckSave(played.state.ToJson()).isValid);
			Assert.Empty(StandIn.TakeLog());

			StandIn.Reset();
			played.variablesState["version"] = (int)played.variablesState["version"] + 1;
			Assert.False(CheckSave(played.state.ToJson()).isValid);

			StandIn.Reset();
			Assert.False(CheckSave("{\"knot\":").isValid);
			Assert.Contains("error: Corrupted save file!", StandIn.TakeLog());
		}

		static MurkCharacterSheetController MurkSheet()
		{
			var go = new GameObject("Story");
			go.SetActive(false);
			MurkCharacterSheetController sheet = go.AddComponent<MurkCharacterSheetController>();
			Wire(sheet, typeof(CharacterSheetController), "inkJSONAsset", StoryFile("Murk.json"));
			go.SetActive(true);
			sheet.InitStory();
			return sheet;
		}

		[Fact]
		public void MurkAchievementIsSavedWhenEarnedAndBroughtBackNextRun()
		{
			Application.productName = "Battle for Murk";
			LocalStorage storage = NewMain().LocalStorage;
			MurkCharacterSheetController sheet = MurkSheet();
			Assert.Equal("", storage.achievementsJSON);
			int clockMove = 0;
			sheet.OnTimeClockChange += hours => clockMove = hours;

			// The right riddle answer earns ach_elementary and spends two hours (7 to 5).
			sheet.Story.ChoosePathString("riddle_right");
			sheet.Story.Continue();
			Assert.True(sheet.Achievements.ACH_ELEMENTARY);
			Assert.True(JsonUtility.FromJson<Achievement>(storage.achievementsJSON).ACH_ELEMENTARY);
			Assert.Equal(2, clockMove);

			// Clearing it in the story does not take it from the saved list.
			sheet.Story.variablesState["ach_elementary"] = 0;
			Assert.False(sheet.Achievements.ACH_ELEMENTARY);
			Assert.True(JsonUtility.FromJson<Achievement>(storage.achievementsJSON).ACH_ELEMENTARY);

			// A new run's story starts with the saved achievement set.
			MurkCharacterSheetController next = MurkSheet();
			Assert.Equal(1, next.Story.variablesState["ach_elementary"]);
			Assert.Equal(0, next.Story.variablesState["ach_fire"]);
		}
	}
}
