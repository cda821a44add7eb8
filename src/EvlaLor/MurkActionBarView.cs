/*
 * Forwards pointer enter and exit events from action bar buttons to the UITooltipController on the
 * StoryController instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class MurkActionBarView : MonoBehaviour
    {
        public void OnPointerEnter(GameObject button)
        {
            StoryController.Instance.GetComponent<UITooltipController>().OnPointerEnter(button);
        }

        public void OnPointerExit()
        {
            StoryController.Instance.GetComponent<UITooltipController>().OnPointerExit();
        }
    }
}
