using System.IO;
using UnityEngine;

namespace EvlaLor
{
	/// <summary>
	/// Reads and writes SteamCloudPrefs as JSON in a file under Application.persistentDataPath.
	/// </summary>
	public static class SaveLoadFile
	{
		const string FILE_NAME = "save.json";

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		/// <summary>
		/// Null when nothing has been saved yet.
		/// </summary>
		public static SteamCloudPrefs Load()
		{
			if (!File.Exists(FilePath))
				return null;

			return JsonUtility.FromJson<SteamCloudPrefs>(File.ReadAllText(FilePath));
		}

		public static void Save(SteamCloudPrefs prefs)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonUtility.ToJson(prefs));
		}
	}
}
