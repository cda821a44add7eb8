/*
 * Battle action-bar handlers forward end-turn, character-sheet and hover events to
 * GUIBattleController. Awake turns off the next-turn glow, and Start shifts the bar 70 units to
 * the right on handheld devices.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace EvlaLor
{
  public class BattleActionBarView : MonoBehaviour
  {
    public UnityEngine.UI.Button NextTurnButton;

    public GraphicPulser NextTurnButtonGlow;

    private void Awake()
    {
      NextTurnButtonGlow.enabled = false;
    }

    void Start()
    {
      if (SystemInfo.deviceType == DeviceType.Handheld)
      {
        Vector2 tempVector = transform.localPosition;
        // Offsets the bar's local position by 70 units on x and keeps y unchanged.
        transform.localPosition = new Vector2(tempVector.x + 70, tempVector.y);
      }
    }

    public void OnClickEndTurnButton()
    {
      GUIBattleController.Instance.EndTurn();
    }

    public void OnClickCharacterSheetButton()
    {
      GUIBattleController.Instance.ShowCharacterSheet();
    }

    public void OnPointerEnter(GameObject button)
    {
      GUIBattleController.Instance.OnPointerEnter(button);
    }

    public void OnPointerExit()
    {
      GUIBattleController.Instance.OnPointerExit();
    }
  }
}
