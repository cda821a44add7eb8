/*
 * Cavalry sets the damage it takes from the attacker's unit class before the MyUnit defence
 * applies it.
 */
using EvlaLor;

namespace EvlaLor
{
    public class Cavalry : MyUnit
    {
        protected override void Defend(Unit other, int damage)
        {
            // Cavalry is not among the checks, so a cavalry attacker on a non-battleship squad
            // keeps the passed damage.
            int dam = damage;
            if (other is Archer)
            {
                dam = 1;
            }
            if (other is HeavyInfantry)
            {
                dam = 1;
            }
            if (other is LightInfantry)
            {
                dam = 1;
            }
            if (other is Spearman)
            {
                dam = 3;
            }
            // This runs last, so a Battle_Ship squad deals 4 whatever its unit class.
            if (other.GetComponent<MyUnit>().SquadType.Equals(SquadType.Battle_Ship))
            {
                dam = 4;
            }
            base.Defend(other, dam);
        }
    }
}
