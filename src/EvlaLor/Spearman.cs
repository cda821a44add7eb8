using EvlaLor;

namespace EvlaLor
{
    public class Spearman : MyUnit
    {
        /// <summary>
        /// Takes the values BattleController.CalculateRealDamage shows for spearmen: heavy infantry
        /// deal 3, spearmen and light infantry 2, cavalry 1, and archers 1 as against every other
        /// unit. A Battle_Ship squad overrides all of these with 4.
        /// </summary>
        protected override void Defend(Unit other, int damage)
        {
            int dam = damage;
            if (other is HeavyInfantry)
            {
                dam = 3;
            }
            if (other is Spearman)
            {
                dam = 2;
            }
            if (other is LightInfantry)
            {
                dam = 2;
            }
            if (other is Cavalry)
            {
                dam = 1;
            }
            if (other is Archer)
            {
                dam = 1;
            }


            if (other.GetComponent<MyUnit>().SquadType.Equals(SquadType.Battle_Ship))
            {
                dam = 4;
            }
            base.Defend(other, dam);
        }
    }
}
