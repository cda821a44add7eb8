/*
 * Plays the default edition through the muster and the training-ground battle and checks the text
 * the start prints after each command. Each test begins with a JobsBase step helper (ToSquads,
 * ToBattle or Win), which replays the story from a new game in a fresh data folder. It then checks
 * either Last, the screen after the latest command, or the joined screens Do returns, where
 * passing output such as sounds can appear. OurHitPoints totals our units' hit points from the
 * screen, so the turn test can compare that total before and after the other side moves.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EvlaLor;
using Xunit;

namespace Tests
{
	/// <summary>The default edition's battle jobs: the squads, the loading screen, the battle's moves, victory and defeat.</summary>
	public class JobsBattleTests : JobsBase
	{
		/// <summary>
		/// Finds every line like "] Our &lt;unit&gt; ... hp N" and adds up the Ns: lines with hp 4
		/// and hp 2 give 6, and a screen without any of our units gives 0.
		/// </summary>
		int OurHitPoints() => Regex.Matches(Last, @"\] Our .* hp (\d+)").Sum(m => int.Parse(m.Groups[1].Value));

		[Fact]
		public void SquadsMustTotalExactlyFourteenBeforeFinish()
		{
			ToSquads();
			Assert.Contains("Assemble your squads", Last);
			// The muster starts at four squads, and Finish is shown as "[-]" rather than with a
			// number; the numbered "[n]" form further down is the one the start offers for a
			// click.
			Assert.Contains("Total: 4 / 14\n[-] Finish", Last);
			// Five deer and four foxes take the total from 4 to 13, one short, so Finish stays
			// unnumbered.
			Do(Enumerable.Repeat("click + deer", 5).Concat(Enumerable.Repeat("click + foxes", 4)).ToArray());
			Assert.Contains("Total: 13 / 14\n[-] Finish", Last);
			Do("click + bears");
			Assert.Matches(@"Total: 14 / 14\n\[\d+\] Finish", Last);
			// A fifteenth squad turns Finish off again, so the total must be exactly 14, not at
			// least 14.
			Do("click + bears");
			Assert.Contains("Total: 15 / 14\n[-] Finish", Last);
			Do("click - bears");
			Assert.Matches(@"Total: 14 / 14\n\[\d+\] Finish", Last);

			Do("click Finish", "wait 5");
			Assert.DoesNotContain("Assemble your squads", Last);
			Assert.Contains("A splinter from a training lance opens your arm.", Last);
			Assert.Matches(@"\[\d+\] To Battle!", Last);
		}

		[Fact]
		public void ToBattleGoesThroughTheLoadingScreen()
		{
			ToSquads();
			Do(Fourteen);
			Do("click Finish", "wait 5");
			// Records "loading" in any frame where a LoadingScreenView exists with a visible
			// canvas group. The watcher is kept across scenes, so it sees the frames of the
			// switch, while Last only holds the screen after the battle has loaded.
			var seen = Watch(() => UnityEngine.Object.FindObjectOfType<LoadingScreenView>() is LoadingScreenView v && v.canvasGroup.alpha > 0 ? "loading" : null);
			Do("click To Battle!");
			Assert.Contains("== BattleTrainingGrounds", Last);
			Assert.Contains("Our archer at (0, 0) hp 4", Last);
			Assert.Contains("loading", seen);
		}

		[Fact]
		public void InBattleUnitsAreSelectedMovedAttackAndTheTurnEnds()
		{
			ToBattle();
			Do("click Our archer");
			// Selecting a unit can bring up a tip; CloseTip clicks Close only when one is shown.
			CloseTip();
			Assert.Contains("Archers\nAttack\n2\nDefence\n1\nHit points\n4", Last);

			Do("click Damage grid");
			Assert.Contains("Damage by type\nAgainst Archers, Cavalry, Heavy Infantry, Light Infantry, Spearmen\nArchers: 1, 1, 1, 1, 1\n", Last);
			Do("click Close");
			Assert.DoesNotContain("Damage by type", Last);

			Do("click Cell at (0, 1)");
			CloseTip();
			Assert.Contains("Our archer at (0, 1) hp 4", Last);
			Do("click Enemy archer");
			Assert.Contains("Enemy archer at (0, 2) hp 1", Last);

			// The other side strikes back in its turn.
			int before = OurHitPoints();
			Do("click End turn");
			Assert.True(OurHitPoints() < before);
		}

		[Fact]
		public void AVictoryGoesOnAtTheVictoryKnot()
		{
			ToBattle();
			// The Victory sound is looked for in the joined screens, because by the end Last is
			// already the story scene.
			string screens = Win();
			Assert.Contains("sound: Victory", screens);
			Assert.Contains("== Story", Last);
			Do("click Figure");
			Assert.Contains("The last of the other side lower their shields, and a cheer goes up.", Last);
			Assert.Contains("Glory\n5\n", Last);
		}

		[Fact]
		public void ADefeatOffersTheBattleAgain()
		{
			ToBattle();
			// Four turns ended without a move let the other side win.
			string screens = Do("click End turn", "click End turn", "click End turn", "click End turn");
			Assert.Contains("sound: Defeat", screens);
			Assert.Contains("== Story", Last);
			Do("click Figure");
			Assert.Contains("Your lines break, and you limp from the field with the others.", Last);

			// The battle offered again starts fresh: the archer is back at (0, 0) with the hp 4 it
			// began with.
			Do("click To Battle!");
			Assert.Contains("== BattleTrainingGrounds", Last);
			Assert.Contains("Our archer at (0, 0) hp 4", Last);
			Assert.Contains("Enemy spearman at (4, 2) hp 2", Last);
		}
	}
}
