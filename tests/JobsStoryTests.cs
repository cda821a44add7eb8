/*
 * Drives the default edition's story screens with command strings passed to Do (clicks, keys,
 * hovers, waits), then checks the returned text, Last, and the scene's objects and renderers. Each
 * test first reaches its screen through a JobsBase helper (Start, ToWaystation or ToMap), and the
 * commands after it depend on that state. The map test records the figure's position with Watch
 * while it travels and compares every recorded point with points sampled along each edge's curve.
 */
using System;
using System.Globalization;
using System.Linq;
using EvlaLor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The default edition's story jobs: reading and choosing, the map, checkpoints, tooltips, the character sheet.</summary>
	public class JobsStoryTests : JobsBase
	{
		[Fact]
		public void ReadingPlaysTheSoundTapsContinueLocksAChoiceAndShowsAnIconNote()
		{
			Start();
			string opened = Do("click New game", "click Close", "click Figure");
			Assert.Contains("sound: rain", opened);
			// The whole opening passage, up to the continue prompt, must appear in Last as one
			// string with exactly these separators.
			Assert.Contains("Rain drums on the roof of the waystation when you wake. | Your cloak is still damp from the ride, and the fire has burned down to ash. | Click to Continue...", Last);

			// Entries marked [-] cannot be clicked, as with the locked ferryman choice. The open
			// choice has a numeric index, so a pattern matches it.
			Do("click Click to Continue", "wait 5");
			Assert.Contains("[-] A courier sets a small purse beside your bowl and leaves without a word.", Last);
			Assert.Contains("[-] Pay the ferryman in silver.", Last);
			Assert.Matches(@"\[\d+\] Walk to the crossroads\.", Last);
			// Exactly one NoteIconView may exist, and its override sprite named money is the purse
			// note's icon.
			var icon = Assert.Single(UnityEngine.Object.FindObjectsOfType<NoteIconView>());
			Assert.Equal("money", icon.GetComponent<Image>().overrideSprite.name);

			Do("click Walk to the crossroads", "wait 5");
			Assert.Contains("At the crossroads a tilted stone points two ways", Last);
		}

		[Fact]
		public void EscapeClosesTheBookThenGoesToTheMenu()
		{
			ToWaystation();
			// The first Escape leaves the Story screen up but removes the choices; only the second
			// Escape reaches the main menu, which offers Resume.
			Do("key Escape");
			Assert.StartsWith("== Story", Last);
			Assert.DoesNotContain("Walk to the crossroads", Last);
			Do("key Escape");
			Assert.StartsWith("== MainMenu", Last);
			Assert.Contains("] Resume", Last);
		}

		[Fact]
		public void AFlagSendsTheFigureAlongTheEdgesAndTheStoryGoesOn()
		{
			ToMap();
			Assert.Contains("Figure at (0, 0)", Last);
			// Positions are formatted with the invariant culture so that float.Parse can read them
			// back regardless of the system locale.
			var seen = Watch(() =>
			{
				var p = GameObject.FindGameObjectWithTag("figure").transform.position;
				return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
			});

			Do("click Rove the Woods", "wait 5");
			// One flag click moves the figure from (0, 0) to (4, 2) and continues the story,
			// showing the woods passage and the next choice.
			Assert.Contains("Figure at (4, 2)", Last);
			Assert.Contains("Pines close over the track, and you make camp where two streams meet.", Last);
			Assert.Contains("Seek out the pitmen of Coalhorn.", Last);

			// Every place the figure stood lies on an edge's curve, and it passed the vertex between the two edges.
			var curves = UnityEngine.Object.FindObjectsOfType<MapEdgeController>()
				.SelectMany(e => Enumerable.Range(0, 401).Select(i => e.GetPointOnCurve(i / 400f))).ToList();
			var points = seen.Select(s => s.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray())
				.Select(v => new Vector3(v[0], v[1], 0)).ToList();
			// More than 20 samples shows that the position was recorded while the figure moved,
			// not just at its two end points.
			Assert.True(points.Count > 20);
			// Each edge is sampled at 401 points, t = 0, 1/400, … 1; every recorded position must
			// be within 0.02 of one of them.
			Assert.All(points, p => Assert.True(curves.Min(c => Vector3.Distance(c, p)) < 0.02f, "off the edges: " + p));
			// (2, 1) is the vertex between the two edges; one sample within 0.01 of it proves the
			// route went through it.
			Assert.Contains(points, p => Vector3.Distance(p, new Vector3(2, 1, 0)) < 0.01f);

			// The figure's sprite is sorted as the figure, whose height sets its order.
			int order = GameObject.FindGameObjectWithTag("figure").GetComponent<Renderer>().sortingOrder;
			Assert.Equal(-20, order);
			// The GetParentLayerOrder object's renderer must carry the same order as the figure's
			// renderer.
			Assert.Equal(order, UnityEngine.Object.FindObjectOfType<GetParentLayerOrder>().GetComponent<Renderer>().sortingOrder);
		}

		[Fact]
		public void ACheckpointIsAnnouncedListedAndLoaded()
		{
			ToMap();
			Assert.Contains("[-] Checkpoints", Last);
			// There is no wait after this click, so the checkpoint tip is still showing and must
			// be closed before the next click.
			Do("click Rove the Woods");
			Assert.Contains("Checkpoint reached", Last);
			CloseTip();

			// After the story has moved past the woods, the checkpoint list still offers the woods
			// checkpoint.
			Do("click Press on alone", "wait 5", "click Checkpoints");
			Assert.Contains("In the morning you count your people", Last);
			Assert.Matches(@"\[\d+\] Rove the Woods: off", Last);

			Do("click Rove the Woods", "click Load");
			Assert.Contains("Loading this checkpoint will erase the current state!", Last);
			// After confirming, the later morning text is gone and the woods passage with its
			// Press on alone choice is back.
			Do("click OK", "wait 5");
			Assert.DoesNotContain("In the morning you count your people", Last);
			Assert.Contains("Pines close over the track", Last);
			Assert.Matches(@"\[\d+\] Press on alone\.", Last);
		}

		[Fact]
		public void HoveringAButtonShowsItsTooltip()
		{
			ToWaystation();
			// The newlines on both sides match Options only as a whole line of its own.
			Assert.DoesNotContain("\nOptions\n", Last);
			Do("hover Options");
			Assert.Contains("\nOptions\n", Last);
			Do("leave");
			Assert.DoesNotContain("\nOptions\n", Last);
		}

		[Fact]
		public void TheCharacterSheetShowsThePlayer()
		{
			ToWaystation();
			Do("click Character sheet");
			// The sheet's labels and the starting values of life, money, glory and second weapon
			// must appear in exactly this order.
			Assert.Contains("Character sheet\nLife\n5\nMoney\n15\nGlory\n0\nSecond weapon\nNONE\nStrength\nSpeech\n", Last);
			Do("click Close");
			Assert.DoesNotContain("Second weapon", Last);
		}
	}
}
