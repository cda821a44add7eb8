using EvlaLor;

namespace EvlaLor
{
    /// <summary>
    /// A grid unit that stands for one of the player's or the enemy's squads. Archer, Cavalry,
    /// HeavyInfantry, LightInfantry and Spearman derive from it; their Defend overrides read the
    /// attacker's SquadType, so every unit on the grid carries this component.
    /// </summary>
    public class MyUnit : Unit
    {
        public SquadType SquadType;
    }
}
