using System.Collections.Generic;
using UnityEngine;

namespace EvlaLor{
  /// <summary>
  /// Parent of the map's choice flags (MapChoiceView). A flag is shown by an alpha of 1 with its
  /// collider on, and hidden by an alpha of 0 with its collider off.
  /// </summary>
  public class MapChoicesController : MonoBehaviour{

    /// <summary>
    /// Every flag below this object, shown or not.
    /// </summary>
    public MapChoiceView[] MapChoices{
      get{ return GetComponentsInChildren<MapChoiceView>(); }
    }

    /// <summary>
    /// The flags shown now, the targets the camera fits to the map.
    /// </summary>
    public GameObject[] VisibleMapChoices{
      get{
        List<GameObject> visible = new List<GameObject>();
        foreach(MapChoiceView flag in MapChoices){
          if(flag.canvasGroup.alpha > 0){
            visible.Add(flag.gameObject);
          }
        }
        return visible.ToArray();
      }
    }

    /// <summary>
    /// The map starts with no flag shown until the story offers its map choices.
    /// </summary>
    void Awake(){
      HideAllMapChoices();
    }

    public void HideAllMapChoices(){
      foreach(MapChoiceView flag in MapChoices){
        flag.canvasGroup.alpha = 0;
        flag.collider2d.enabled = false;
      }
    }

    public void DisableColliderOnAllMapChoices(){
      foreach(MapChoiceView flag in MapChoices){
        flag.collider2d.enabled = false;
      }
    }

    public void AdjustFont(){
      foreach(MapChoiceView flag in MapChoices){
        flag.AdjustFont();
      }
    }
  }
}
