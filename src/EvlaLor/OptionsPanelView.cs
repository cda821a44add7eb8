/*
 * Tags an options panel with the tab type that shows it.
 */
using UnityEngine;

namespace EvlaLor {
    public class OptionsPanelView : MonoBehaviour {
        public TabPanelTypes type;
    }
}
