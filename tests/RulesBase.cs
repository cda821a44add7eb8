using System;
using System.IO;
using EvlaLor;
using UnityEngine;

namespace Tests
{
	/// <summary>
	/// Base of the rule tests: each test gets a reset engine, the default edition and its own
	/// temporary persistentDataPath, removed afterwards.
	/// </summary>
	public abstract class RulesBase : IDisposable
	{
		readonly string dataPath = Path.Combine(Path.GetTempPath(), "evlalor-rules-" + Guid.NewGuid().ToString("N"));

		protected RulesBase()
		{
			Application.persistentDataPath = dataPath;
			Application.productName = "EvlaLor";
			SystemInfo.deviceType = DeviceType.Desktop;
			StandIn.Reset();
		}

		public void Dispose()
		{
			StandIn.Reset();
			if (Directory.Exists(dataPath))
				Directory.Delete(dataPath, true);
		}

		/// <summary>The persistent object as the scene has it: Main with its LocalStorage, settings at their defaults.</summary>
		protected static Main NewMain()
		{
			var go = new GameObject("Main");
			var main = go.AddComponent<Main>();
			main.LocalStorage = go.AddComponent<LocalStorage>();
			main.GlobalSettings = new Settings();
			return main;
		}

		/// <summary>A story file of the output folder Ink/ as the scenes' TextAsset.</summary>
		protected static TextAsset StoryFile(string name)
		{
			return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Ink", name)));
		}

		protected static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				StandIn.Frame();
		}

		/// <summary>Sets a serialized private field, as the scene file would.</summary>
		protected static void Wire(object target, Type declaring, string field, object value)
		{
			declaring.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
		}
	}
}
