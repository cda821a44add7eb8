/*
 * Holds one bool flag per achievement, grouped by battle, misc and newer entries. Each flag is
 * false on a fresh instance until code sets it.
 */
namespace EvlaLor
{
	/// <summary>
	/// Serializable lets Unity's JsonUtility and the Inspector handle this plain class, and they
	/// serialize exactly these public bool fields.
	/// </summary>
	[System.Serializable]
	public class Achievement
	{
		// Battle 2: British Occupation

		public bool ACH_DARK_REGIMENTS;

		// Battle 3: Norman Conquest

		public bool ACH_OAKLEAF;
		public bool ACH_DEFEAT_IKARION;
		public bool ACH_OFFHAND_SWORD;
		public bool ACH_OFFHAND_HAMMER;
		public bool ACH_OFFHAND_DAGGER;

		// Battle 4: Vikings

		public bool ACH_FLEET_BELLA;
		public bool ACH_FLEET_SLAVES;
		public bool ACH_FLEET_CORSAIRS;
		public bool ACH_EXECUTOR;
		public bool ACH_UNTOUCHABLE;
		// Battle 5: Ogres
		public bool ACH_FIRE_TRAP;

		// Battle 6: The Wolf Isles
		public bool ACH_DIPLOMACY;
		public bool ACH_BIG_STICK;
		public bool ACH_WARLORD;
		public bool ACH_NOBLE_SAVAGE;
		public bool ACH_PARAGON;

		// Misc
		public bool ACH_SKILL_STRENGTH;
		public bool ACH_SKILL_AGILITY;
		public bool ACH_SKILL_SPEECH;
		public bool ACH_SKILL_SCIENCE;
		public bool ACH_SKILL_INSIGHT;
		public bool ACH_SKILL_SELF_CONTROL;
		public bool ACH_TROOPS;
		public bool ACH_OUTREMER_BARAZEI;
		public bool ACH_OUTREMER_ZIN;
		public bool ACH_COALHORN_PITMEN;
		public bool ACH_COALHORN_HORNED;
		public bool ACH_POWDER_KEG;
		public bool ACH_UPHOLD_THE_LAW;

		// new 
		public bool ACH_AMBUSH;
		public bool ACH_COOPERATION;
		public bool ACH_DIRTY_MANDRAKE;
		public bool ACH_ELEMENTARY;
		public bool ACH_FIRE;
		public bool ACH_NO_ARMOR;
		public bool ACH_PROTECT_AND_SERVE;
		public bool ACH_RED_CHAMPION;
		public bool ACH_SPEND_IT_ALL;
		public bool ACH_SWIFT_JUSTICE;
	}
}
