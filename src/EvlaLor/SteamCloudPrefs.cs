namespace EvlaLor
{
	/// <summary>
	/// The saved progress kept in the save file, field for field the LocalStorage values Main
	/// copies in Start and back in OnDestroy.
	/// </summary>
	[System.Serializable]
	public class SteamCloudPrefs
	{
		public string storyState = string.Empty;
		public string preBattleState = string.Empty;
		public string displayedNotesJSON = string.Empty;
		public string lastActiveKnot = string.Empty;
		public string lastMapLocation = string.Empty;
		public float playerX;
		public float playerY;
		public float playerZ;
		public string checkpointsJSON = string.Empty;
		public string settingsJSON = string.Empty;
	}
}
