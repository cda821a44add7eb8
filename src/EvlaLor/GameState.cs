namespace EvlaLor
{
	/// <summary>
	/// How the story scene was entered. MainMenu is the value before any choice in the menu.
	/// </summary>
	public enum GameState
	{
		MainMenu,
		NEW_GAME,
		RESUME_GAME
	}
}
