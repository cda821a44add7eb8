/*
 * LightInfantry sets the damage it takes from the attacker's unit class before the MyUnit defence
 * applies it.
 */
using EvlaLor;

namespace EvlaLor
{
    public class LightInfantry : MyUnit
    {
        protected override void Defend(Unit other, int damage)
        {
            // Archer deals 1, Cavalry 3, and Spearman and both infantry types 2. Any unlisted type
            // keeps the passed damage.
            int dam = damage;
            if (other is Archer)
            {
                dam = 1;
            }
            if (other is Cavalry)
            {
                dam = 3;
            }
            if (other is Spearman)
            {
                dam = 2;
            }
            if (other is HeavyInfantry)
            {
                dam = 2;
            }
            if (other is LightInfantry)
            {
                dam = 2;
            }


            // This comes last, so a Battle_Ship squad deals 4 whatever its class. The attacker
            // must carry MyUnit.
            if (other.GetComponent<MyUnit>().SquadType.Equals(SquadType.Battle_Ship))
            {
                dam = 4;
            }
            base.Defend(other, dam);
        }
    }
}
