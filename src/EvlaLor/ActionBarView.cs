/*
 * Routes action-bar button events to the shared singletons. Clicks play the button sound first,
 * then open the character sheet or recenter the view, and hover events are forwarded to
 * StoryController. Start caches the CanvasScaler of the object named "UI Canvas".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EvlaLor
{
  public class ActionBarView : MonoBehaviour
  {
    #region Methods

    // Use this for initialization
    void Start()
    {
      // Needs a scene object named exactly "UI Canvas"; GameObject.Find matches by name.
      GameObject UICanvasObj  = GameObject.Find("UI Canvas");
      this._canvasScaler      = UICanvasObj.GetComponent<CanvasScaler>();
      if (SystemInfo.deviceType == DeviceType.Handheld)
      {
        Vector2 tempVector    = transform.localPosition;
      }
    }

    public void OnClickCharacterSheetButton()
    {
      SoundController.Instance.PlayButtonSound();
      StoryController.Instance.ShowCharacterSheet();
    }

    public void OnPointerEnter(GameObject button)
    {
      StoryController.Instance.OnPointerEnter(button);
    }

    public void OnPointerExit()
    {
      StoryController.Instance.OnPointerExit();
    }

    /// <summary>
    /// The steps run in order: centre the camera on the character, swap the story panel for the map
    /// if the panel is showing, then set IsTextAlreadySeen.
    /// </summary>
    public void OnCenterButtonClick()
    {
      SoundController.Instance.PlayButtonSound();

      // center camera
      Com.LuisPedroFonseca.ProCamera2D.ProCamera2D pCamera = Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance;
      // TableTopCamera must sit on the same GameObject as the ProCamera2D singleton.
      TableTopCamera tableTopCamera                        = pCamera.GetComponent<TableTopCamera>();
      tableTopCamera.CenterMapOnCharacter();

      // Hide Map
      if(StoryController.Instance.GameContainerView.isVisible)
        StoryController.Instance.HideStoryAndShowMap();

      // See all map
      StoryController.Instance.StoryContainerController.IsTextAlreadySeen = true;
    }
    #endregion

    #region Variables

    private CanvasScaler _canvasScaler;

    #endregion
  }
}
