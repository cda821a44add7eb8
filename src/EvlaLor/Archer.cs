/*
 * Archer sets the damage it takes from the attacker's unit class, then passes that value to the
 * MyUnit defence.
 */
using EvlaLor;

namespace EvlaLor
{
    public class Archer : MyUnit
    {
        protected override void Defend(Unit other, int damage)
        {
            // The passed damage is kept only when the attacker matches none of the checks below.
            // The checks are separate ifs, so if a type matched more than one, the later one wins.
            int dam = damage;
            if (other is LightInfantry)
            {
                dam = 3;
            }
            if (other is HeavyInfantry)
            {
                dam = 3;
            }
            if (other is Cavalry)
            {
                dam = 3;
            }
            if (other is Archer)
            {
                dam = 1;
            }
            if (other is Spearman)
            {
                dam = 3;
            }


            // This check runs last, so a battleship squad overrides the class value: an Archer on
            // a Battle_Ship squad deals 4, not 1. The attacker must carry a MyUnit component for
            // this lookup.
            if (other.GetComponent<MyUnit>().SquadType.Equals(SquadType.Battle_Ship))
            {
                dam = 4;
            }
            base.Defend(other, dam);
        }
    }
}
