/*
 * Plays the IsMurk edition (--murk) from a new game and checks its features on the printed
 * screens. It covers the riddle's typed answer, the hour countdown, items and clues both announced
 * and on the character sheet, a shake's sound, and achievements in Extras. Most tests start from
 * JobsBase's MurkToMap or MurkToRiddle. One test changes a variable in the live ink story, showing
 * that the sheet reads the story's state each time it opens.
 */
using EvlaLor;
using Ink.Runtime;
using Xunit;

namespace Tests
{
	/// <summary>The IsMurk edition's jobs (--murk): the riddle, the clock, items and clues, the shake, achievements.</summary>
	public class JobsMurkTests : JobsBase
	{
		[Fact]
		public void ARightAnswerOpensTheGate()
		{
			MurkToRiddle();
			Assert.Contains("What is your answer?", Last);
			// Guess submits the typed "m", which the story accepts. The wait lets the story go on
			// past the riddle.
			Do("type m", "click Guess", "wait 5");
			Assert.DoesNotContain("What is your answer?", Last);
			Assert.Contains("The gate clicks open at your answer.", Last);
			Assert.Contains("Glory\n1\n", Last);
		}

		[Fact]
		public void AWrongAnswerCostsLife()
		{
			MurkToRiddle();
			Do("type the sun", "click Guess", "wait 5");
			Assert.DoesNotContain("What is your answer?", Last);
			Assert.Contains("Iron teeth snap shut on your hand before the gate yields.", Last);
			// The wrong answer costs life, and the Life stat then reads 4.
			Assert.Contains("Life\n4\n", Last);
		}

		[Fact]
		public void TheClockCountsDown()
		{
			MurkToRiddle();
			Assert.Contains("6 Hours Left", Last);
			Do("type m", "click Guess");
			// Submitting an answer spends an hour: 6 becomes 5, and the old count is no longer
			// shown.
			Assert.Contains("5 Hours Left", Last);
			Assert.DoesNotContain("6 Hours Left", Last);
		}

		[Fact]
		public void AnItemAndAClueAreAnnouncedAndOnTheCharacterSheet()
		{
			Start("--murk");
			Do("click New game", "click Close", "click Figure", "click Click to Continue");
			Assert.Contains("New Item Found!\nStorm lantern\n", Last);
			Do("wait 5", "click Follow the boardwalk");
			Assert.Contains("New Clue Found!\nA bootprint pointing inland\n", Last);

			Do("wait 5", "click Character sheet");
			// The sheet lists Money and its amount, followed by the clues found.
			Assert.Contains("Money\n3\nA bootprint pointing inland\n", Last);
			Assert.Matches(@"\[\d+\] Storm lantern \| Its shutter keeps the flame alive in any wind\.", Last);

			// A clue the story takes back is gone from the sheet.
			Do("click Close");
			// Empties the story's clues list directly. The reopened sheet no longer lists the
			// clue, so the sheet is rebuilt from this variable when it opens.
			CharacterSheetController.Instance.Story.variablesState["clues"] = new InkList();
			Do("click Character sheet");
			Assert.DoesNotContain("A bootprint pointing inland", Last);
		}

		[Fact]
		public void AShakePlaysItsSound()
		{
			MurkToMap();
			Do("click Make a move");
			string screens = Do("click Rove the Woods");
			Assert.Contains("A dead trunk gives way and crashes down beside you.", Last);
			// The sound is looked for in the click's joined screens, not only in Last.
			Assert.Contains("sound: RockFall", screens);
		}

		[Fact]
		public void AnEarnedAchievementIsShownInExtras()
		{
			MurkToRiddle();
			Do("type m", "click Guess", "wait 5", "click Main menu", "click Extras");
			// Main menu from the Murk story leads to the Murk menu. There, Elementary, earned by
			// the right answer, is numbered, while Fire is not.
			Assert.Contains("== Murk Menu", Last);
			Assert.Matches(@"\[\d+\] Elementary", Last);
			Assert.Contains("[-] Fire\n", Last);
		}
	}
}
