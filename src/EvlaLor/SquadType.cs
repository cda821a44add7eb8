namespace EvlaLor
{
    /// <summary>
    /// The squad a battle unit stands for: the four squads mustered on the assemble-squads screen,
    /// the elite squads the story can add, and the fleet. The first value is the default, so a
    /// unit left unset is never a Battle_Ship.
    /// </summary>
    public enum SquadType
    {
        Wolves,
        Bears,
        Deer,
        Foxes,
        Steppe_Riders,
        Bloodpledge_Spearmen,
        Northblaze_Knights,
        Oakleaf_Archers,
        Dark_Regiments,
        Outremerian_Knights,
        Siege_Machines,
        Battle_Ship
    }
}
