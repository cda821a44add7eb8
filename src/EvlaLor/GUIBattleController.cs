using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

namespace EvlaLor
{
    /// <summary>
    /// Battle-scene UI: shows the selected unit and the damage it would deal, opens the options,
    /// character sheet and damage grid (the grid ignores clicks while one is open), shows the
    /// combat tips and the insignia, and returns to the story once the battle has ended.
    /// </summary>
    public class GUIBattleController : MonoBehaviour
    {
        /// <summary>
        /// Singleton pattern
        /// </summary>
        public static GUIBattleController Instance;

        public CellGrid CellGrid;
        public PlayerView PlayerView;
        /// <summary>
        /// Shows what the selected unit would deal to the enemy under the pointer.
        /// </summary>
        public Text DamagePreview;
        public BattleInsigniaView BattleInsigniaView;
        public OptionsView OptionsView;
        public CharacterSheetView CharacterSheetView;
        public DamageTypeGridView DamageTypeGridView;
        public TipsView TipsView;
        public UITooltipView UITooltipView;

        /// <summary>
        /// Seconds the insignia stays up, at the start and before the story scene loads.
        /// </summary>
        private const float InsigniaTime = 0.75f;

        private Unit _selectedUnit;
        private CellGridState _stateBeforeUI;
        private bool _isGameEnded;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // Subscribed after BattleController's Awake, so its outcome is in the story when
            // OnGameEnded runs here.
            CellGrid.GameEnded += OnGameEnded;
            OptionsView.OnOptionsHide += UnblockGrid;
            CharacterSheetView.OnCharacterSheetHide += UnblockGrid;
            DamageTypeGridView.OnDmgGridHide += UnblockGrid;
            TipsView.OnTipsShow += BlockGrid;
            TipsView.OnTipsHide += UnblockGrid;

            foreach (Unit unit in BattleController.Instance.unitsParent.GetComponentsInChildren<Unit>())
            {
                unit.UnitSelected += OnUnitSelected;
                unit.UnitDeselected += OnUnitDeselected;
                unit.UnitHighlighted += OnUnitHighlighted;
                unit.UnitDehighlighted += OnUnitDehighlighted;
                unit.UnitMoved += OnUnitMoved;
                unit.UnitDestroyed += OnUnitDestroyed;
            }

            PlayerView.gameObject.SetActive(false);
            DamagePreview.text = string.Empty;
            AdjustFont();
            StartCoroutine(ShowInsignia(InsigniaType.ToBattle));
            StartCoroutine(ShowTip(1));
        }

        /// <summary>
        /// Fades the insignia in, keeps it up for InsigniaTime, then fades it out at the start or
        /// loads the story scene once the battle has ended.
        /// </summary>
        private IEnumerator ShowInsignia(InsigniaType type)
        {
            BattleInsigniaView.setType(type);
            BattleInsigniaView.FadeIn();
            BattleInsigniaView.SlideRight();
            yield return new WaitForSeconds(InsigniaTime);

            // OnGameEnded stops this coroutine, so the opening insignia never hides the result.
            if (type == InsigniaType.ToBattle)
            {
                BattleInsigniaView.FadeOut();
            }
            else
            {
                // The game state is RESUME_GAME, so the story scene loads the state BattleController
                // saves on its way out and goes on from the knot it chose.
                Main.Instance.LoadStory();
            }
        }

        private void OnGameEnded(object sender, EventArgs e)
        {
            _isGameEnded = true;
            BlockGrid();
            PlayerView.gameObject.SetActive(false);
            DamagePreview.text = string.Empty;

            bool isVictory = Convert.ToBoolean(BattleController.Instance.cs.Story.variablesState[SceneManager.GetActiveScene().name + "State"]);
            StopAllCoroutines();
            StartCoroutine(ShowInsignia(isVictory ? InsigniaType.Victory : InsigniaType.Defeat));
        }

        private void OnUnitSelected(object sender, EventArgs e)
        {
            Unit unit = sender as Unit;
            // Player 0 is the human side.
            if (unit.PlayerNumber != 0)
                return;

            _selectedUnit = unit;
            PlayerView.gameObject.SetActive(true);
            PlayerView.unitUIType.text = BattleController.Instance.UnitTypeToString(unit);
            PlayerView.unitUIAttack.text = unit.AttackFactor.ToString();
            PlayerView.unitUIDefense.text = unit.DefenceFactor.ToString();
            PlayerView.unitUIHP.text = unit.HitPoints.ToString();
            StartCoroutine(ShowTip(3));
        }

        private void OnUnitDeselected(object sender, EventArgs e)
        {
            if (sender as Unit != _selectedUnit)
                return;

            _selectedUnit = null;
            PlayerView.gameObject.SetActive(false);
            DamagePreview.text = string.Empty;
        }

        private void OnUnitHighlighted(object sender, EventArgs e)
        {
            Unit unit = sender as Unit;
            if (_selectedUnit == null || unit.PlayerNumber == _selectedUnit.PlayerNumber)
                return;

            int realDamage = BattleController.Instance.CalculateRealDamage(_selectedUnit, unit);
            DamagePreview.text = BattleController.Instance.UnitTypeToString(unit) + ": " + BattleController.Instance.DamageLabel(realDamage);
        }

        private void OnUnitDehighlighted(object sender, EventArgs e)
        {
            DamagePreview.text = string.Empty;
        }

        private void OnUnitMoved(object sender, EventArgs e)
        {
            if ((sender as Unit).PlayerNumber == 0)
                StartCoroutine(ShowTip(2));
        }

        private void OnUnitDestroyed(object sender, EventArgs e)
        {
            if (BattleController.Instance.impactDeathPrefab != null)
                Instantiate(BattleController.Instance.impactDeathPrefab, (sender as Unit).transform.position, Quaternion.identity);
        }

        /// <summary>
        /// A frame later, so the grid's state is not swapped while it is raising a unit event.
        /// TipsView shows each tip only once.
        /// </summary>
        private IEnumerator ShowTip(int index)
        {
            yield return null;
            if (!_isGameEnded)
                TipsView.Show(index);
        }

        /// <summary>
        /// Puts the grid in CellGridStateUI, keeping the state it was in for UnblockGrid.
        /// </summary>
        private void BlockGrid()
        {
            if (!(CellGrid.CellGridState is CellGridStateUI))
            {
                _stateBeforeUI = CellGrid.CellGridState;
                CellGrid.CellGridState = new CellGridStateUI(CellGrid);
            }
        }

        /// <summary>
        /// Gives the grid back its state once no panel is open and the battle goes on.
        /// </summary>
        private void UnblockGrid()
        {
            if (_isGameEnded || OptionsView.isVisible || CharacterSheetView.isVisible || DamageTypeGridView.isVisible || TipsView.isVisible)
                return;

            if (CellGrid.CellGridState is CellGridStateUI && _stateBeforeUI != null)
                CellGrid.CellGridState = _stateBeforeUI;
        }

        public void AdjustFont()
        {
            Transform[] children = gameObject.GetComponentsInChildren<Transform>();

            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].gameObject.GetComponent<Text>() != null)
                {
                    FontHelper.AdjustFontStyle(children[i].gameObject.GetComponent<Text>(), FontHelper.FONT_CRIMSON_BOLD);
                }
                if (children[i].gameObject.GetComponent<TextMeshProUGUI>() != null)
                {
                    FontHelper.AdjustTMPFontStyle(children[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
                }
            }
        }

        /// <summary>
        /// Ends the player's turn; ignored while a panel is open or once the battle has ended.
        /// </summary>
        public void EndTurn()
        {
            SoundController.Instance.PlayButtonSound();
            if (_isGameEnded || CellGrid.CellGridState is CellGridStateUI)
                return;

            CellGrid.EndTurn();
        }

        public void ShowCharacterSheet()
        {
            SoundController.Instance.PlayButtonSound();
            BlockGrid();
            CharacterSheetView.Show();
            CharacterSheetView.Init();
        }

        public void ShowOptions()
        {
            SoundController.Instance.PlayButtonSound();
            BlockGrid();
            OptionsView.Show();
        }

        public void ShowDamageGrid()
        {
            SoundController.Instance.PlayButtonSound();
            BlockGrid();
            DamageTypeGridView.Show();
        }

        /// <summary>
        /// Shows the button's own text as a tooltip just below it.
        /// </summary>
        public void OnPointerEnter(GameObject button)
        {
            UITooltipView.body.text = button.GetComponentInChildren<Text>().text;
            Vector3 buttonPosition = button.GetComponent<RectTransform>().position;
            buttonPosition.y -= 0.2f * (SystemInfo.deviceType == DeviceType.Handheld ? 1.5f : 1.0f);
            buttonPosition.x -= 0.07f * (SystemInfo.deviceType == DeviceType.Handheld ? 1.5f : 1.0f);
            UITooltipView.rectTransform.position = buttonPosition;
            UITooltipView.AdjustFont();
            UITooltipView.FadeIn(0.1f);
        }

        public void OnPointerExit()
        {
            UITooltipView.FadeOut();
        }

        /// <summary>
        /// Leaving mid-battle keeps the story where it was before the battle (BattleController
        /// saves it on its way out), so Resume offers the battle again.
        /// </summary>
        public void OnMainMenuButtonClick()
        {
            SoundController.Instance.PlayButtonSound();
            Main.Instance.LoadMenu();
        }
    }
}
