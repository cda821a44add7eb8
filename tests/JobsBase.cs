using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Base of the job tests: each plays the start (example/) with its own commands, in its own
	/// temporary data folder, removed afterwards. The paths to each job are shared here.
	/// </summary>
	public abstract class JobsBase : IDisposable
	{
		protected readonly string Data = Path.Combine(Path.GetTempPath(), "evlalor-jobs-" + Guid.NewGuid().ToString("N"));
		protected Game Game;
		/// <summary>The screen printed after the last command.</summary>
		protected string Last;

		public void Dispose()
		{
			StandIn.Reset();
			if (Directory.Exists(Data))
				Directory.Delete(Data, true);
		}

		/// <summary>Starts the game (again) on this test's data folder; returns the first screens.</summary>
		protected string Start(params string[] args)
		{
			Game = new Game(new[] { "--data", Data }.Concat(args).ToArray());
			return Last = Game.Screen();
		}

		/// <summary>Runs the commands, failing on any the start refuses; returns every screen printed, joined.</summary>
		protected string Do(params string[] commands)
		{
			var all = new StringBuilder();
			foreach (var c in commands)
			{
				Last = Game.Run(c);
				Assert.DoesNotContain("error: " + c + ":", Last);
				all.Append(Last);
			}
			return all.ToString();
		}

		/// <summary>Closes the tip when one is shown.</summary>
		protected void CloseTip()
		{
			if (Last.Contains("\nTip\n"))
				Do("click Close");
		}

		/// <summary>Records what probe reports each frame, whenever it changes; the recorder is kept across scenes.</summary>
		protected static List<string> Watch(Func<string> probe)
		{
			var go = new GameObject("Watch");
			UnityEngine.Object.DontDestroyOnLoad(go);
			var w = go.AddComponent<Watcher>();
			w.Probe = probe;
			return w.Seen;
		}

		public sealed class Watcher : MonoBehaviour
		{
			public Func<string> Probe;
			public readonly List<string> Seen = new List<string>();

			void Update()
			{
				string s = Probe();
				if (s != null && (Seen.Count == 0 || Seen[Seen.Count - 1] != s))
					Seen.Add(s);
			}
		}

		// The default edition's story, step by step.

		/// <summary>New game, its tip closed, the book opened and the prologue's Continue tapped: the waystation's choices.</summary>
		protected string ToWaystation()
		{
			Start();
			return Do("click New game", "click Close", "click Figure", "click Click to Continue", "wait 5");
		}

		/// <summary>On to the crossroads, where the map's flags are shown.</summary>
		protected string ToMap()
		{
			ToWaystation();
			return Do("click Walk to the crossroads", "wait 5", "click Make a move");
		}

		/// <summary>The figure travels to the woods, where a checkpoint is reached; the tip is closed.</summary>
		protected string ToCheckpoint()
		{
			ToMap();
			string screens = Do("click Rove the Woods", "wait 5");
			CloseTip();
			return screens;
		}

		/// <summary>On to the muster: the assemble squads dialog.</summary>
		protected string ToSquads()
		{
			ToCheckpoint();
			return Do("click Press on alone", "wait 5", "click Make a move");
		}

		/// <summary>Ten more squads: 14 in total.</summary>
		protected static readonly string[] Fourteen = Enumerable.Repeat("click + wolves", 5).Concat(Enumerable.Repeat("click + bears", 5)).ToArray();

		/// <summary>Squads of 14 in total, then To Battle!: the battle scene, its tip closed.</summary>
		protected string ToBattle()
		{
			ToSquads();
			Do(Fourteen);
			string screens = Do("click Finish", "wait 5", "click To Battle!");
			CloseTip();
			return screens;
		}

		static readonly string[] Units = { "archer", "cavalry", "heavy infantry", "light infantry", "spearman" };

		/// <summary>Each of our units moves one cell up and attacks the enemy in front; then the wounded archer again.</summary>
		protected string Win()
		{
			var screens = new StringBuilder();
			for (int i = 0; i < Units.Length; i++)
				foreach (var c in new[] { "click Our " + Units[i], "click Cell at (" + i + ", 1)", "click Enemy " + Units[i] })
				{
					screens.Append(Do(c));
					CloseTip();
				}
			return screens.Append(Do("click End turn", "click Our archer", "click Enemy archer")).ToString();
		}

		// The IsMurk edition's story.

		/// <summary>New game, the prologue's Continue, the boardwalk: the map's flags are shown.</summary>
		protected string MurkToMap()
		{
			Start("--murk");
			return Do("click New game", "click Close", "click Figure", "click Click to Continue", "wait 5", "click Follow the boardwalk", "wait 5");
		}

		/// <summary>The figure travels to the woods, where the riddle is asked; the checkpoint's tip is closed.</summary>
		protected string MurkToRiddle()
		{
			MurkToMap();
			string screens = Do("click Make a move", "click Rove the Woods");
			CloseTip();
			return screens;
		}
	}
}
