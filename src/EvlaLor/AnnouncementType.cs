namespace EvlaLor
{
	/// <summary>
	/// What a Murk announcement reports: a clue or an item gained in the story.
	/// </summary>
	public enum AnnouncementType
	{
		CLUE,
		ITEM
	}
}
