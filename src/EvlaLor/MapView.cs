/*
 * Shows or hides the map by activating or deactivating its whole GameObject.
 */
using Ink.Runtime;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor{
  public class MapView: MonoBehaviour{

    public void Show(){
      gameObject.SetActive(true);
    }

    public void Hide(){
      gameObject.SetActive(false);
    }
    
  }
}
