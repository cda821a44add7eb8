namespace EvlaLor
{
	/// <summary>
	/// Pairs a tab with its panel in the extras and options dialogs.
	/// </summary>
	public enum TabPanelTypes
	{
		ACHIEVEMENTS,
		HELP,
		CREDITS,
		AUDIO,
		TEXT,
		GAME
	}
}
