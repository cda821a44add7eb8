/*
 * Builds the battle scene in code and registers it under every battle location the story files
 * list. Build creates the camera, a five-by-three grid of cells, one unit of each of five types
 * per side, the battle controller and a UI canvas. The grid and units are created before the
 * controller and GUI, which are handed references to them. The damage grid reads our five units
 * back from the Units object to fill its table from the controller's damage calculation.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Com.LuisPedroFonseca.ProCamera2D;
using EvlaLor;
using UnityEngine;
using UnityEngine.UI;
using static Example.StoryScenes;

namespace Example
{
    /// <summary>The battle scene, registered by each battle location the stories give, built as the scene file would.</summary>
    public static class BattleScene
    {
        /// <summary>
        /// The five unit components, in the order that sets each unit's x position, our side's
        /// SquadType value and the rows and columns of the damage grid.
        /// </summary>
        static readonly Type[] UnitTypes = { typeof(Archer), typeof(Cavalry), typeof(HeavyInfantry), typeof(LightInfantry), typeof(Spearman) };
        /// <summary>
        /// Cells run x 0 to 4 and y 0 to 2. Units stand on rows 0 and Rows - 1 = 2, leaving row 1
        /// empty between the sides.
        /// </summary>
        const int Columns = 5, Rows = 3;

        /// <summary>
        /// Parses every .json story file when called. A file whose root "variables" object has no
        /// "battleLocation" is skipped, but GetProperty throws for a file with no "variables" at
        /// all. Each string in the array is a scene name, and all of them get the same Build.
        /// </summary>
        public static void Register()
        {
            foreach (var file in Assets.StoryFiles())
                if (JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty("variables").TryGetProperty("battleLocation", out var battles))
                    foreach (var battle in battles.EnumerateArray())
                        StandIn.RegisterScene(battle.GetString(), Build);
        }

        static void Build()
        {
            // The "MainCamera" tag is what lets Unity's Camera.main find this camera.
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(ProCamera2D), typeof(ProCamera2DPanAndZoom));
            camera.tag = "MainCamera";

            // The grid: its cells, each with its selection tile, and the units of both sides facing each other.
            var grid = new GameObject("Grid").AddComponent<CellGrid>();
            // Rows are the outer loop, so the Grid's 15 cells are ordered (0,0), (1,0) … (4,0),
            // then (0,1) and so on. Each cell's world position equals its offset coordinate, one
            // world unit per cell.
            for (int y = 0; y < Rows; y++)
                for (int x = 0; x < Columns; x++)
                {
                    var cell = Child(new GameObject("Cell", typeof(Renderer), typeof(Collider2D)), grid.transform).AddComponent<Cell>();
                    cell.transform.position = new Vector3(x, y, 0);
                    cell.OffsetCoord = new Vector2(x, y);
                    Child(new GameObject("Selection", typeof(Renderer), typeof(SpriteText)), cell.transform);
                }
            // The grid is given this parent for its units, and the controller and damage grid
            // below read the units from it.
            var units = new GameObject("Units");
            grid.UnitsParent = units.transform;
            // Side 0 is ours and becomes PlayerNumber 0; side 1 is the enemy. Each side gets one
            // unit of every type, ten units in all.
            for (int side = 0; side < 2; side++)
                for (int i = 0; i < UnitTypes.Length; i++)
                {
                    // The side prefix ends up in the printed screen, where world objects are
                    // labelled by their name, position and hit points.
                    var go = Child(new GameObject((side == 0 ? "Our " : "Enemy ") + Words(UnitTypes[i].Name).ToLower(), typeof(Renderer), typeof(Collider2D), typeof(DepthSortByY)), units.transform);
                    // Ours stand on y 0 and the enemy on y 2, each at x equal to its type index.
                    // For example, the enemy's fourth type stands at (3, 2).
                    go.transform.position = new Vector3(i, side * (Rows - 1), 0);
                    // Every entry of UnitTypes must derive from MyUnit, or this cast throws.
                    var unit = (MyUnit)go.AddComponent(UnitTypes[i]);
                    unit.PlayerNumber = side;
                    // Our unit i gets the SquadType whose value is i. Every enemy unit is
                    // Dark_Regiments whatever its type.
                    unit.SquadType = side == 0 ? (SquadType)i : SquadType.Dark_Regiments;
                    // Ours start with 4 hit points and the enemy's with 2.
                    unit.HitPoints = side == 0 ? 4 : 2;
                    // The enemy's spears and bows reach across the empty row; ours must close in, but for the archers.
                    unit.AttackRange = side == 1 || unit is Archer ? 2 : 1;
                }

            // The character sheet controller gets the edition's story file, which StoryFile picks
            // using Main.Instance, so the persistent object must already exist.
            var battle = new GameObject("Battle");
            Set(battle.AddComponent<DSCharacterSheetController>(), "inkJSONAsset", MenuScenes.StoryFile());
            // The controller is handed the grid, the units' parent and a prefab built from the
            // given factory for impacts.
            var controller = battle.AddComponent<BattleController>();
            controller.CellGrid = grid;
            controller.unitsParent = units;
            controller.impactDeathPrefab = Prefab(() => new GameObject("Impact", typeof(Renderer)));

            // GUIBattleController sits on the canvas itself and gets the grid, the unit panel, the
            // damage preview label and the overlays below.
            var canvas = MenuScenes.Canvas("UI Canvas");
            var gui = canvas.gameObject.AddComponent<GUIBattleController>();
            gui.CellGrid = grid;
            // The unit panel: an avatar image, a type label, three stat rows and a "Damage grid"
            // button that calls the panel's OnShowInfoBtnClick.
            var player = Ui.Node("Unit", canvas).AddComponent<PlayerView>();
            player.unitUIAvatar = Ui.Node("Avatar", player.transform, typeof(Image)).GetComponent<Image>();
            player.unitUIType = Ui.Label(player.transform, "Type");
            player.unitUIAttack = Row(player.transform, "Attack");
            player.unitUIDefense = Row(player.transform, "Defence");
            player.unitUIHP = Row(player.transform, "Hit points");
            Ui.Button(player.transform, "Info", "Damage grid", player.OnShowInfoBtnClick);
            gui.PlayerView = player;
            gui.DamagePreview = Ui.Label(canvas, "Damage Preview");

            var insignia = Ui.Node("Insignia", canvas, typeof(CanvasGroup), typeof(Image));
            Ui.Node("Image", insignia.transform, typeof(Image), typeof(CanvasGroup));
            gui.BattleInsigniaView = insignia.AddComponent<BattleInsigniaView>();
            // Assets.Sprite makes a new blank sprite for each name, so the icons are ordered to
            // battle, victory, defeat.
            gui.BattleInsigniaView.icons = new[] { "to battle", "victory", "defeat" }.Select(Assets.Sprite).ToArray();

            var actionBar = Ui.Node("Action Bar", canvas).AddComponent<BattleActionBarView>();
            actionBar.NextTurnButton = Hover(Ui.Button(actionBar.transform, "End Turn", "End turn", actionBar.OnClickEndTurnButton), actionBar);
            // The glow is a child of the End Turn button, so it is hidden whenever the button is.
            actionBar.NextTurnButtonGlow = Pulser(Ui.Node("Glow", actionBar.NextTurnButton.transform, typeof(Image)).GetComponent<Image>());
            Hover(Ui.Button(actionBar.transform, "Character Sheet", "Character sheet", actionBar.OnClickCharacterSheetButton), actionBar);
            var menuBar = Ui.Node("Menu Bar", canvas).AddComponent<MenuBarView>();
            Hover(Ui.Button(menuBar.transform, "Options", "Options", menuBar.OnSettingsButtonClick), menuBar);
            Hover(Ui.Button(menuBar.transform, "Main Menu", "Main menu", menuBar.OnMainMenuButtonClick), menuBar);

            // The overlays are created after the bars, so they come later among the canvas's
            // children: Unity draws them above the bars, and the printed screen lists them after.
            gui.OptionsView = MenuScenes.Options(canvas);
            gui.CharacterSheetView = CharacterSheet(canvas, false);
            // Side 0 was created first, so taking UnitTypes.Length units from the Units object
            // yields our five, one per type in UnitTypes order.
            gui.DamageTypeGridView = DamageGrid(canvas, controller, units.GetComponentsInChildren<Unit>().Take(UnitTypes.Length).ToArray());
            gui.TipsView = Tips(canvas);
            gui.UITooltipView = Texts<UITooltipView>(canvas, "UI Tooltip", "body");
            MenuScenes.Modal(canvas);
        }

        /// <summary>The damage grid: what each type deals to each other, from the battle's own table.</summary>
        static DamageTypeGridView DamageGrid(Transform parent, BattleController controller, Unit[] types)
        {
            // The overlay holds the dialog; the view is told which dialog it controls.
            var view = Overlay<DamageTypeGridView>(parent, "Damage Grid");
            var dialog = Dialog<DamageTypeGridDialogueView>(view, "Damage by type");
            view.damageTypeDialogueView = dialog;
            // The header names the targets in the same order as the numbers on each attacker's
            // line below.
            Ui.Label(dialog.transform, "Targets", "Against " + string.Join(", ", types.Select(controller.UnitTypeToString)));
            // One line per attacker, listing the damage it deals to each target in header order.
            // Only the magnitude is shown, so a result of -3 prints as 3.
            foreach (var attacker in types)
                Ui.Label(dialog.transform, attacker.name, controller.UnitTypeToString(attacker) + ": "
                    + string.Join(", ", types.Select(target => Math.Abs(controller.CalculateRealDamage(attacker, target)))));
            // The Close button calls the dialog's OnCloseButtonClick.
            Ui.Button(dialog.transform, "Close", "Close", dialog.OnCloseButtonClick);
            return view;
        }
    }
}
