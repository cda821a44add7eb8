/*
 * Represents one map destination tied to a story choice. Clicking it sends the player figure
 * toward the vertex named by pathToKnot and leaves only this choice's collider enabled. When a
 * collider enters that trigger, or TriggerChoice is called, the knot and location label are saved,
 * all map choices are hidden, the story is shown and the attached choice is passed to the story
 * controller.
 */
using Ink.Runtime;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using TMPro;
using Com.LuisPedroFonseca.ProCamera2D;

namespace EvlaLor{
  public class MapChoiceView: MonoBehaviour{

    public Collider2D collider2d {
      get{
        return this.gameObject.GetComponent<Collider2D>();
      }
    }

    public Choice attachedChoice;
    public string pathToKnot;

    MapChoicesController mapChoicesContainerView{
      get{ return gameObject.GetComponentInParent<MapChoicesController>(); }
    }

    public CanvasGroup canvasGroup {
      get{
        return GetComponent<CanvasGroup>();
      }
    }

    public Button button {
      get{
        return GetComponentInChildren<Button>();
      }
    }

    public TextMeshProUGUI text {
      get{
        return GetComponentInChildren<TextMeshProUGUI>();
      }
    }

    public FigureController figure;

    void Awake(){
      // An unset serialized string field is usually empty rather than null.
      if(string.IsNullOrEmpty(pathToKnot)){
        Debug.LogError("Error! Map choice doesn't have a KNOT PATH!");
      }
    }

    void Start(){
      // Set in Start, after all Awake calls, so OnClick relies on Start having run.
      figure = StoryController.Instance.PlayerFigureController;
    }

    public void AdjustFont(){
      FontHelper.AdjustTMPFontStyle (text, FontHelper.FONT_TMP_LIBERATION_SANS, true);

      // fontStyleValue 1 selects the smaller 36-point size; any other value gives 44.
      if(MonoSingleton<Main>.Instance.GlobalSettings.fontStyleValue == 1){
        text.fontSize = 36;
      }else{
        text.fontSize = 44;
      }
    }


    public void OnClick(){
      SoundController.Instance.PlayButtonSound();

      StoryController.Instance.StoryContainerController.IsTextAlreadySeen = false;
      ProCamera2D.Instance.GetComponent<TableTopCamera>().CenterMapOnCharacter();

      figure.TravelToNamedVertex(pathToKnot);

      // Disabling every choice's collider and then re-enabling this one means only this
      // destination can fire OnTriggerEnter2D; swapping the two lines would leave it off as well.
      mapChoicesContainerView.DisableColliderOnAllMapChoices();
      collider2d.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D collision) {
      MonoSingleton<Main>.Instance.LocalStorage.lastActiveKnot = pathToKnot;
      MonoSingleton<Main>.Instance.LocalStorage.lastMapLocation = text.text;

      gameObject.GetComponentInParent<MapChoicesController>().HideAllMapChoices();
      StoryController.Instance.ShowStoryAndHideMap();

      StoryController.Instance.OnClickMapChoiceFlag(attachedChoice);
    }

    /// <summary>
    /// Runs the same steps as the trigger handler without needing a collision.
    /// </summary>
    public void TriggerChoice() {
      MonoSingleton<Main>.Instance.LocalStorage.lastActiveKnot = pathToKnot;
      MonoSingleton<Main>.Instance.LocalStorage.lastMapLocation = text.text;

      gameObject.GetComponentInParent<MapChoicesController>().HideAllMapChoices();
      StoryController.Instance.ShowStoryAndHideMap();

      StoryController.Instance.OnClickMapChoiceFlag(attachedChoice);
    }
    
  }
}
