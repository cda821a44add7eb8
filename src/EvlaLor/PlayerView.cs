/*
 * Holds a unit's avatar and stat text fields; its info button asks GUIBattleController to show the
 * damage grid.
 */
using UnityEngine.UI;
using UnityEngine;

namespace EvlaLor {
    public class PlayerView : MonoBehaviour {
        public Image unitUIAvatar;
        public Text unitUIAttack;
        public Text unitUIDefense;
        public Text unitUIHP;
        public Text unitUIType;

        public void OnShowInfoBtnClick() {
            GUIBattleController.Instance.ShowDamageGrid();
        }
    }
}
