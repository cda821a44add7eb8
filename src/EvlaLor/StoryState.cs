namespace EvlaLor
{
	/// <summary>
	/// Whether the Murk story is showing its text or its map, from the story variable of that name.
	/// </summary>
	public enum StoryState
	{
		STORY,
		MAP
	}
}
