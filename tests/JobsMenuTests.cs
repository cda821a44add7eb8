/*
 * Drives the default edition's main menu and in-game menus with the start's click, set, key and
 * quit commands. It checks both the printed screens and live objects: the music source's volume,
 * the notes' font size, the modal dialogs and the stored achievements. Two tests quit and call
 * Start again in the same data folder, so they rely on the save lasting across a restart within
 * one test; JobsBase removes the folder only after the test.
 */
using System.Linq;
using EvlaLor;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The default edition's menu jobs: options, Escape, quit and Resume, a new game over a save, extras.</summary>
	public class JobsMenuTests : JobsBase
	{
		/// <summary>
		/// Reads the font size of the first NoteView's TextMeshPro text. First throws when no
		/// NoteView exists, so a note must be on screen, which is why the options test reaches the
		/// waystation first.
		/// </summary>
		static float NoteFontSize() => UnityEngine.Object.FindObjectsOfType<NoteView>().First().GetComponentInChildren<TMPro.TextMeshProUGUI>().fontSize;

		[Fact]
		public void OptionsAreAppliedAndResetToDefaults()
		{
			ToWaystation();
			float medium = NoteFontSize();
			// Font size 2 is the option the screens later show as Large.
			Do("click Options", "set Music volume 0.8", "click Text", "set Font size 2", "click Apply");
			// Compared to three decimal places, so float rounding in the volume does not fail the
			// check.
			Assert.Equal(0.8f, SoundController.Instance.musicSource.volume, 3);
			Assert.True(NoteFontSize() > medium);

			Do("click Close", "click Options");
			Assert.Contains("Font size: Large", Last);
			Do("click Audio & Music");
			Assert.Contains("Music volume: 0.8", Last);

			// Reset asks for confirmation first, and OK applies it. The values read back are then
			// the defaults: volume 0.35 and Medium text, matching the size measured before any
			// change.
			Do("click Game", "click Reset to defaults", "click OK", "click Audio & Music");
			Assert.Contains("Music volume: 0.35", Last);
			Assert.Equal(0.35f, SoundController.Instance.musicSource.volume, 3);
			Do("click Text");
			Assert.Contains("Font size: Medium", Last);
			Assert.Equal(medium, NoteFontSize());
		}

		[Fact]
		public void EscapeClosesTheDialogsBackToTheMenu()
		{
			Start();
			Do("click Options");
			Assert.Contains("Music volume", Last);
			Do("key Escape");
			Assert.DoesNotContain("Music volume", Last);
			Do("click Extras");
			Assert.Contains("Reset achievements", Last);
			Do("key Escape");
			Assert.DoesNotContain("Reset achievements", Last);
			// Escape from each dialog returns to the main menu, where New game is numbered again.
			Assert.Matches(@"\[\d+\] New game", Last);
		}

		[Fact]
		public void AfterAQuitResumeGoesOnWhereTheStoryStopped()
		{
			ToCheckpoint();
			Do("quit");
			Assert.StartsWith("(quit)", Last);

			// Starting again in the same data folder finds the save, so Resume is the first
			// choice.
			Start();
			Assert.Contains("[1] Resume", Last);
			Do("click Resume", "click Figure");
			Assert.Contains("== Story", Last);
			// Resume restores the figure's place at the woods, (4, 2), and the story text where it
			// stopped.
			Assert.Contains("Figure at (4, 2)", Last);
			Assert.Contains("Pines close over the track", Last);
			Assert.Matches(@"\[\d+\] Press on alone\.", Last);
		}

		[Fact]
		public void ANewGameOverASaveAsksFirstThenStartsClean()
		{
			ToCheckpoint();
			Do("quit");
			Start();
			Do("click New game");
			// With a save present, New game asks first and stays in the menu scene instead of
			// loading the story.
			Assert.Contains("== MainMenu", Last);
			Assert.Contains("Do you really want to start a new game? All progress and saved data will be lost!", Last);

			Do("click OK");
			Assert.Contains("== Story", Last);
			Assert.Contains("Figure at (0, 0)", Last);
			Assert.Contains("[-] Checkpoints", Last);
			CloseTip();
			Do("click Figure");
			Assert.Contains("Rain drums on the roof", Last);
			Assert.DoesNotContain("Pines close over the track", Last);
		}

		[Fact]
		public void ADialogShownFromADialogsButtonStaysOnScreen()
		{
			Start();
			// A choice dialog whose OK opens a second one. After the wait and the click, the
			// second dialog's title, prompt and numbered OK must be on screen.
			ModalController.Instance.Choice("First", "Go on?", () => ModalController.Instance.Choice("Second", "Are you sure?", () => { }));
			Do("wait 1", "click OK");
			Assert.Matches(@"Second\nAre you sure\?\n\[\d+\] OK", Last);
		}

		[Fact]
		public void ExtrasShowTheAchievementsAndResetThem()
		{
			// An achievement earned in an earlier run.
			Start();
			// Writes an achievement straight into local storage as JSON, as if it had been earned
			// earlier; the quit lets it carry over to the next Start.
			Main.Instance.LocalStorage.achievementsJSON = JsonUtility.ToJson(new Achievement { ACH_OAKLEAF = true });
			Do("quit");

			Start();
			Do("click Extras");
			Assert.Matches(@"\[\d+\] Oakleaf", Last);
			// Achievements not earned are listed without a number.
			Assert.Contains("[-] Dark Regiments", Last);
			Do("click Reset achievements");
			Assert.Contains("This will reset the achievement list", Last);
			Do("click Yes");
			// After Yes, Oakleaf is listed as not earned.
			Assert.Contains("[-] Oakleaf", Last);
		}
	}
}
