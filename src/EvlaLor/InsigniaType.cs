namespace EvlaLor
{
	/// <summary>
	/// The insignia BattleInsigniaView shows; the order matches its icons array.
	/// </summary>
	public enum InsigniaType
	{
		ToBattle,
		Victory,
		Defeat
	}
}
