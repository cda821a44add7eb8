/*
 * Forwards menu bar clicks and pointer enter and exit events unchanged to the matching methods on
 * the GUIBattleController singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EvlaLor {
  public class MenuBarView : MonoBehaviour {

    public void OnSettingsButtonClick(){
      GUIBattleController.Instance.ShowOptions();
    }

    public void OnMainMenuButtonClick(){
      GUIBattleController.Instance.OnMainMenuButtonClick();
    }

    public void OnPointerEnter(GameObject button){
      GUIBattleController.Instance.OnPointerEnter(button);
    }

    public void OnPointerExit(){
      GUIBattleController.Instance.OnPointerExit();
    }
  }
}
