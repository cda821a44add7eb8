/*
 * Keeps C# copies of the Ink story's player, army and battle variables on the character sheet.
 * SetInitialUIValues and SetInitialStoryValue read variablesState once, and SetVarObservers
 * registers one observer per variable so later story changes land in the same properties. Ink int
 * flags become bools by testing for exactly 1. All three methods read _story, so it must be set
 * before any of them runs. Gold, Life, Glory, BattleLocation and the Is* flags belong to the base
 * sheet; the second weapon, skills and army counts are kept here.
 */
using UnityEngine;
using Ink.Runtime;

namespace EvlaLor
{
    /// <summary>
    /// The default edition's character sheet: mirrors the story's player, army and battle variables
    /// into C# fields, first from SetInitialUIValues and then from one observer per variable.
    /// </summary>
    public class DSCharacterSheetController : CharacterSheetController
    {
        // PLAYER STATE ATTRIBS
        private string _secondWeapon = string.Empty;
        /// <summary>
        /// Starts as an empty list so Skills is not null before SetInitialUIValues replaces it with
        /// the story's own list.
        /// </summary>
        private InkList _skills = new InkList();

        // ARMY
        private int _bears;
        private int _wolves;
        private int _deer;
        private int _foxes;
        private int _steppeRiders;
        private int _bloodpledgeSpearmen;
        private int _northblazeKnights;
        private int _oakleafArchers;
        private int _darkRegiments;
        private int _outremerians;
        /// <summary>
        /// Kept as bools, while the story holds them as ints where only 1 means true.
        /// </summary>
        private bool _hasSiegeMachines;
        private bool _hasFleet;

        /// <summary>
        /// The observers and SetInitialUIValues both write through these setters, so any logic
        /// added here runs on both paths.
        /// </summary>
        public string SecondWeapon { get => _secondWeapon; set => _secondWeapon = value; }
        public InkList Skills { get => _skills; set => _skills = value; }
        public int Bears { get => _bears; set => _bears = value; }
        public int Wolves { get => _wolves; set => _wolves = value; }
        public int Deer { get => _deer; set => _deer = value; }
        public int Foxes { get => _foxes; set => _foxes = value; }
        public int SteppeRiders { get => _steppeRiders; set => _steppeRiders = value; }
        public int BloodpledgeSpearmen { get => _bloodpledgeSpearmen; set => _bloodpledgeSpearmen = value; }
        public int NorthblazeKnights { get => _northblazeKnights; set => _northblazeKnights = value; }
        public int OakleafArchers { get => _oakleafArchers; set => _oakleafArchers = value; }
        public int DarkRegiments { get => _darkRegiments; set => _darkRegiments = value; }
        public int Outremerians { get => _outremerians; set => _outremerians = value; }
        public bool HasSiegeMachines { get => _hasSiegeMachines; set => _hasSiegeMachines = value; }
        public bool HasFleet { get => _hasFleet; set => _hasFleet = value; }

        /// <summary>
        /// Every squad counts, the four mustered ones and the elite ones; BattleController calls a
        /// total of 0 a defeat.
        /// </summary>
        public int GetTotalTroops()
        {
            // A plain int sum of the ten squad counts; siege machines and fleet are not counted.
            // Example: 5 bears and 3 outremerians with all else 0 gives 8.
            return Bears + Wolves + Deer + Foxes + SteppeRiders + BloodpledgeSpearmen + NorthblazeKnights
                + OakleafArchers + DarkRegiments + Outremerians;
        }

        /// <summary>
        /// True once the assemble-squads screen has given the four basic squads any troops.
        /// </summary>
        public bool IsArmyAssembled()
        {
            // Only the four basic squads count: with 4 steppe riders and nothing else this is
            // false, while GetTotalTroops gives 4.
            return (Bears + Wolves + Deer + Foxes) > 0;
        }

        /// <summary>
        /// A squad is available only above zero, so a count of 0 or below reads as unavailable.
        /// </summary>
        public bool isRiderSquadAvailable() { return SteppeRiders > 0; }
        public bool isBloodpledgeSquadAvailable() { return BloodpledgeSpearmen > 0; }
        public bool isNorthblazeKnightsSquadAvailable() { return NorthblazeKnights > 0; }
        public bool isOakleafSquadAvailable() { return OakleafArchers > 0; }
        public bool isDarkRegimentSquadAvailable() { return DarkRegiments > 0; }
        public bool isOutremerianSquadAvailable() { return Outremerians > 0; }

        public override void SetVarObservers()
        {
            // The base observers are registered first, then one observer per variable below; each
            // name string must match the story's variable name exactly.
            base.SetVarObservers();
            // Flags are ints in Ink, so only exactly 1 reads as true.
            _story.ObserveVariable("_isMapShown", (string varName, object newValue) =>
            {
                // A story value of 2 would read as false here.
                this.IsMapShown = (int)newValue == 1;
            });
            _story.ObserveVariable("_isAssembleSquadsShown", (string varName, object newValue) =>
            {
                this.IsAssembleSquadsShown = (int)newValue == 1;
            });
            _story.ObserveVariable("_isBattle", (string varName, object newValue) =>
            {
                this.IsBattle = (int)newValue == 1;
            });
            _story.ObserveVariable("_isReplayBattle", (string varName, object newValue) =>
            {
                this.IsReplayBattle = (int)newValue == 1;
            });
            _story.ObserveVariable("money", (string varName, object newValue) =>
            {
                // The story's money variable feeds Gold; the names differ on purpose of mapping,
                // so search for "money" when tracing gold.
                this.Gold = (int)newValue;
            });
            _story.ObserveVariable("maxLife", (string varName, object newValue) =>
            {
                this.MaxLife = (int)newValue;
            });
            _story.ObserveVariable("life", (string varName, object newValue) =>
            {
                this.Life = (int)newValue;
            });
            _story.ObserveVariable("maxGlory", (string varName, object newValue) =>
            {
                this.MaxGlory = (int)newValue;
            });
            _story.ObserveVariable("glory", (string varName, object newValue) =>
            {
                this.Glory = (int)newValue;
            });
            _story.ObserveVariable("secondWeapon", (string varName, object newValue) =>
            {
                // ToString gives the text form of whatever value the story holds.
                this.SecondWeapon = newValue.ToString();
            });
            _story.ObserveVariable("skills", (string varName, object newValue) =>
            {
                // Keeps the list the story passes in rather than copying its items.
                this.Skills = (InkList)newValue;
            });
            _story.ObserveVariable("bears", (string varName, object newValue) =>
            {
                this.Bears = (int)newValue;
            });
            _story.ObserveVariable("wolves", (string varName, object newValue) =>
            {
                this.Wolves = (int)newValue;
            });
            _story.ObserveVariable("deer", (string varName, object newValue) =>
            {
                this.Deer = (int)newValue;
            });
            _story.ObserveVariable("foxes", (string varName, object newValue) =>
            {
                this.Foxes = (int)newValue;
            });
            _story.ObserveVariable("steppeRiders", (string varName, object newValue) =>
            {
                this.SteppeRiders = (int)newValue;
            });
            _story.ObserveVariable("bloodpledgeSpearmen", (string varName, object newValue) =>
            {
                this.BloodpledgeSpearmen = (int)newValue;
            });
            _story.ObserveVariable("northblazeKnights", (string varName, object newValue) =>
            {
                this.NorthblazeKnights = (int)newValue;
            });
            _story.ObserveVariable("oakleafArchers", (string varName, object newValue) =>
            {
                this.OakleafArchers = (int)newValue;
            });
            _story.ObserveVariable("darkRegiments", (string varName, object newValue) =>
            {
                this.DarkRegiments = (int)newValue;
            });
            _story.ObserveVariable("outremerians", (string varName, object newValue) =>
            {
                this.Outremerians = (int)newValue;
            });
            _story.ObserveVariable("siegeMachines", (string varName, object newValue) =>
            {
                // The story names are siegeMachines and fleet; they map to HasSiegeMachines and
                // HasFleet.
                this.HasSiegeMachines = (int)newValue == 1;
            });
            _story.ObserveVariable("fleet", (string varName, object newValue) =>
            {
                this.HasFleet = (int)newValue == 1;
            });
            _story.ObserveVariable("battleLocation", (string varName, object newValue) =>
            {
                // The battle location comes in as an InkList, the same type SetInitialUIValues
                // reads.
                this.BattleLocation = (InkList)newValue;
            });
        }

        /// <summary>
        /// Reads the starting values straight from the story so the sheet matches before any
        /// observer has fired. The battle location list holds one item: the battle scene's name.
        /// </summary>
        public override void SetInitialUIValues()
        {
            // Each unboxing cast needs an int in the story; a missing variable comes back null and
            // a value of another type makes the cast throw.
            this.Gold = (int)_story.variablesState["money"];
            this.MaxLife = (int)_story.variablesState["maxLife"];
            this.Life = (int)_story.variablesState["life"];
            this.MaxGlory = (int)_story.variablesState["maxGlory"];
            this.Glory = (int)_story.variablesState["glory"];

            // Read as text, matching how the secondWeapon observer stores it.
            this.SecondWeapon = _story.variablesState["secondWeapon"].ToString();
            this.Skills = (InkList)_story.variablesState["skills"];

            this.Bears = (int)_story.variablesState["bears"];
            this.Wolves = (int)_story.variablesState["wolves"];
            this.Deer = (int)_story.variablesState["deer"];
            this.Foxes = (int)_story.variablesState["foxes"];
            this.SteppeRiders = (int)_story.variablesState["steppeRiders"];
            this.BloodpledgeSpearmen = (int)_story.variablesState["bloodpledgeSpearmen"];
            this.NorthblazeKnights = (int)_story.variablesState["northblazeKnights"];
            this.OakleafArchers = (int)_story.variablesState["oakleafArchers"];
            this.DarkRegiments = (int)_story.variablesState["darkRegiments"];
            this.Outremerians = (int)_story.variablesState["outremerians"];
            // Same rule as the observers: only 1 sets the bool.
            this.HasSiegeMachines = (int)_story.variablesState["siegeMachines"] == 1;
            this.HasFleet = (int)_story.variablesState["fleet"] == 1;

            // Reads the same variable the battleLocation observer updates, so both paths leave
            // BattleLocation as an InkList.
            this.BattleLocation = (InkList)_story.variablesState["battleLocation"];
        }

        /// <summary>
        /// Reads only the four scene flags, the same ones the first four observers track; kept
        /// apart from SetInitialUIValues so they can be read at a different time.
        /// </summary>
        public override void SetInitialStoryValue()
        {
            // Each flag is true only when the story holds exactly 1.
            this.IsMapShown = (int)_story.variablesState["_isMapShown"] == 1;
            this.IsAssembleSquadsShown = (int)_story.variablesState["_isAssembleSquadsShown"] == 1;
            this.IsBattle = (int)_story.variablesState["_isBattle"] == 1;
            this.IsReplayBattle = (int)_story.variablesState["_isReplayBattle"] == 1;
        }
    }
}
