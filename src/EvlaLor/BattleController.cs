using UnityEngine;
using UnityEngine.SceneManagement;

namespace EvlaLor
{
    /// <summary>
    /// Battle-scene controller: maps troop matchups to damage, labels them for display, and writes
    /// the battle outcome back into the Ink story before handing control to the story path.
    /// </summary>
    public class BattleController : MonoBehaviour
    {

        /// <summary>
        /// Singleton pattern
        /// </summary>
        public static BattleController Instance;

        /// <summary>
        /// the grid with the cells for the fight
        /// </summary>
        public CellGrid CellGrid;

        /// <summary>
        /// prefab to be displayed when unit is no longer present on board
        /// </summary>
        public GameObject impactDeathPrefab;

        /// <summary>
        /// A parent GameObject that holds all the units for the fight
        /// </summary>
        public GameObject unitsParent;

        /// <summary>
        /// Character sheet unity component
        /// </summary>
        public DSCharacterSheetController cs
        {
            // Looked up on every access, so the sheet must sit on this same GameObject; nothing is
            // cached.
            get { return GetComponent<DSCharacterSheetController>(); }
        }


        [Header("Game vars for test purposes (editor only)")]
        public bool isBattleDebug;
        public bool isBattleVsHornedDebug;

        void Awake()
        {
            // Instance is assigned before the check, so the null branch never runs and the Destroy
            // branch never fires; the newest BattleController always wins.
            Instance = this;

            if (Instance == null)
            {
                Instance = this;
            }
            else // Should only be null once.
            if (Instance != this)
                Destroy(gameObject);

            // Init must run before GameEnded is hooked and before Start, because it sets the
            // resume state that InitStory reads to decide whether to load saved story state.
            Init();
            CellGrid.GameEnded += OnGameEnded;
        }

        void Start()
        {
            // Music is switched here rather than in Awake so SoundController.Instance can finish
            // its own Awake first.
            StartCoroutine(SoundController.Instance.SwitchMusic("main"));

            InitBattleCamera();
        }

        void InitBattleCamera()
        {
            // Zoom is enabled only on handheld devices; on desktop the pan-and-zoom component
            // keeps its inspector settings.
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>().AllowZoom = true;
                Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>().MouseZoomSpeed = 50;
            }
        }

        /// <summary>
        /// Calculates the actual damage inflicted to an unit given the type of its counterpart
        /// </summary>
        /// <returns>Damage to be inflicted</returns>
        /// <param name="selected">Selected.</param>
        /// <param name="other">Counterpart Unit / target on cell.</param>
        public int CalculateRealDamage(Unit selected, Unit other)
        {
            // Stays 0 when the pairing is not listed, for example a Cavalry attacking Cavalry, or
            // a target that is none of the five types.
            int realDamage = 0;

            // damage to Spearmen.
            if (other is Spearman)
            {
                // HeavyInfantry attacking something negates the damage done by enemy.
                if (selected is HeavyInfantry)
                    realDamage = 3;
                // Another spearman doesn't know how to handle spears.
                if (selected is Spearman)
                    realDamage = 2;
                // light infantry are not agile enough when using weapons in phalanges.
                if (selected is LightInfantry)
                    realDamage = 2;
                // cavalry is very skilled to handle a horse, thus can cause maximum damage in spearmen.
                if (selected is Cavalry)
                    realDamage = 1;
            }

            // Damage to Heavy Infantry
            else if (other is HeavyInfantry)
            {
                // spearmen damage to HI
                if (selected is Spearman)
                    realDamage = 1;
                // LI skill causes maximum damage on HI
                if (selected is LightInfantry)
                    realDamage = 2;
                // and HI against HI causes egals damage.
                if (selected is HeavyInfantry)
                    realDamage = 2;
                // Cavalry can balance its fight in combat with horseback
                if (selected is Cavalry)
                    realDamage = 2;
            }
            // damage to cavalry.
            else if (other is Cavalry)
            {
                // HI are too heavy to handle a horse properly.
                if (selected is HeavyInfantry)
                    realDamage = 1;
                // LI must be either stronger, or have some trick to cause max damage in calvary.
                if (selected is LightInfantry)
                    realDamage = 1;
                // spearman use phalanges, so they can effectively strain a cavalry
                if (selected is Spearman)
                    realDamage = 3;
            }
            // damage to archers.
            else if (other is Archer)
            {
                // LI are used to fight other lightly armored units wholeheartedly.
                if (selected is LightInfantry)
                    realDamage = 3;
                // HI are well trained at hitting other units.
                if (selected is HeavyInfantry)
                    realDamage = 3;
                // Cavalry knows how to handle an arrow when their mounts are not scared.
                if (selected is Cavalry)
                    realDamage = 3;
                // Spearmen are trained to pierce any projectile.
                if (selected is Spearman)
                    realDamage = 3;
            }

            // Damage to Light Infantry
            else if (other is LightInfantry)
            {
                // Cavalry is quick enough to hit a unit that are not accoustumed to other units quick movements.
                if (selected is Cavalry)
                    realDamage = 3;
                // Spearmen are skilled at using their weapons against very mobiles units.
                if (selected is Spearman)
                    realDamage = 2;
                // HIs are skilled at hitting other units, but also are not, and can be overwhelmed by mobility.
                if (selected is HeavyInfantry)
                    realDamage = 2;
                // Another LI is as effective as any other unit when attacking.
                if (selected is LightInfantry)
                    realDamage = 2;
            }

            // ARCHERS DEFAULT DAMAGE:
            if (selected is Archer)
                realDamage = -1;

            // Battleship deals more damage to anything
            if (selected.GetComponent<MyUnit>().SquadType.Equals(SquadType.Battle_Ship))
                realDamage = 4;

            // Later overrides win: an Archer attacker always yields -1 whatever the target, and a
            // Battle_Ship squad yields 4 even over the Archer value. Every attacker must carry a
            // MyUnit component or the SquadType check throws.
            return realDamage;
        }

        /// <summary>
        /// Builds text such as "3 dmg (+1 bonus)". Only -1 is flipped to positive, so the Archer
        /// value shows as "1 dmg (0 bonus)" through the default case; 0 also reads "(0 bonus)".
        /// </summary>
        public string DamageLabel(int realDamage)
        {
            string damage = string.Empty;
            int damageValue = realDamage;

            if (damageValue == -1)
                damageValue *= -1;

            damage = damageValue + " dmg ";

            switch (realDamage)
            {
                case 1:
                    damage += "(-1 reduct.)";
                    break;
                case 2:
                    damage += "(0 bonus)";
                    break;
                case 3:
                    damage += "(+1 bonus)";
                    break;
                case 4:
                    damage += "(+2 bonus)";
                    break;
                default:
                    damage += "(0 bonus)";
                    break;
            }

            return damage;
        }

        /// <summary>
        /// Returns an empty string for any unit that is not one of the five troop types.
        /// </summary>
        public string UnitTypeToString(Unit unit)
        {
            if (unit is Archer)
                return "Archers";
            if (unit is HeavyInfantry)
                return "Heavy Infantry";
            if (unit is LightInfantry)
                return "Light Infantry";
            if (unit is Spearman)
                return "Spearmen";
            if (unit is Cavalry)
                return "Cavalry";

            return string.Empty;
        }

        private void Init()
        {
            // Marking the game as resumed makes InitStory load the stored story state instead of
            // starting fresh.
            Main.Instance.CurrentState = GameState.RESUME_GAME;
            cs.InitStory();
        }

        private void OnGameEnded(object sender, System.EventArgs e)
        {
            // Losing every troop counts as defeat even if the grid reports the player's turn as
            // the winner.
            if (cs.GetTotalTroops() <= 0)
            {
                setDefeat();
            }
            else
            {
                // Player numbers are zero-based on the grid, so +1 makes player 0 the human side
                // (1). This assumes the sender is always a CellGrid.
                int winner = (sender as CellGrid).CurrentPlayerNumber + 1;

                if (winner == 1) // player wins
                    setVictory();
                else
                    setDefeat();
            }

        }



        /// <summary>
        /// The debug flag forces this fight; otherwise it depends on whether the story has visited
        /// the pitmen-ally knot at least once.
        /// </summary>
        public bool isBattleVsHorned()
        {
            if (isBattleVsHornedDebug)
                return true;
            else if (cs.Story.state.VisitCountAtPathString("coalhorn.pitmen_ally") > 0)
                return true;
            else
                return false;
        }

        public bool isBattleTrainingGrounds()
        {
            if (SceneManager.GetActiveScene().name.Equals("BattleTrainingGrounds"))
                return true;
            else
                return false;
        }

        public void setVictory()
        {
            SoundController.Instance.PlaySoundFX("Victory");
            // The story expects a variable named "<SceneName>State" and knots named
            // "Victory<SceneName>" and "Defeat<SceneName>"; renaming a battle scene breaks all
            // three lookups.
            cs.Story.variablesState[SceneManager.GetActiveScene().name + "State"] = true;
            cs.Story.variablesState["_isBattle"] = false;
            cs.Story.ChoosePathString("Victory" + SceneManager.GetActiveScene().name);
            // Clearing the stored notes makes the next scene rebuild them from the updated story.
            Main.Instance.LocalStorage.displayedNotesJson = null;
        }

        public void setDefeat()
        {
            SoundController.Instance.PlaySoundFX("Defeat");
            cs.Story.variablesState[SceneManager.GetActiveScene().name + "State"] = false;
            cs.Story.variablesState["_isBattle"] = false;
            cs.Story.ChoosePathString("Defeat" + SceneManager.GetActiveScene().name);
            Main.Instance.LocalStorage.displayedNotesJson = null;
        }

        /// <summary>
        /// Saving on destroy carries the post-battle story state into the next scene through local
        /// storage.
        /// </summary>
        private void OnDestroy()
        {
            if (cs.Story != null)
                Main.Instance.LocalStorage.storyState = cs.Story.state.ToJson();
        }



    }
}
