/*
 * Marks a panel with the tab type that SetActive compares to show it.
 */
using UnityEngine;

namespace EvlaLor{
  public class ExtrasPanelView : MonoBehaviour {

    public TabPanelTypes type;

  }
}
