namespace EvlaLor
{
	/// <summary>
	/// The cursor textures Main.UpdateCursor chooses between.
	/// </summary>
	public enum CursorType
	{
		Normal,
		Attack,
		Range,
		OutOfRange,
		Loading
	}
}
