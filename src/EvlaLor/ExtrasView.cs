/*
 * Shows the extras overlay and its dialogue. On hide it keeps the group visible until the
 * dialogue's tweens finish, then zeroes its alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor{
  [RequireComponent(typeof(CanvasGroup))]
  public class ExtrasView : MonoBehaviour {

    public ExtrasDialogueView extrasDialogueView;
    public bool isVisible;

    public Image overlay {
      get{
        return GetComponent<Image>();
      }
    }


    public CanvasGroup canvasGroup {
      get{
        return GetComponent<CanvasGroup>();
      }
    }

    /// <summary>
    /// Moving to the last sibling draws the overlay above its parent's other children each time it
    /// is enabled.
    /// </summary>
    void OnEnable(){
      transform.SetAsLastSibling();
    }



    public void Show(){
      isVisible = true;
      canvasGroup.alpha = 1;
      overlay.color =  new Color (overlay.color.r, overlay.color.g, overlay.color.b, 0.5f);

      extrasDialogueView.AdjustFont();
      extrasDialogueView.FadeIn();
      extrasDialogueView.SlideRight ();
    }

    public void Hide(){
      isVisible = false;
      overlay.color =  new Color (overlay.color.r, overlay.color.g, overlay.color.b, 0);

      extrasDialogueView.FadeOut();
      extrasDialogueView.SlideLeft ();
    }

    void Update(){
      // Hide leaves alpha at 1 so the fade-out and slide stay visible; once neither tween runs,
      // alpha drops to 0.
      if(!isVisible && !extrasDialogueView.IsAnimating() && canvasGroup.alpha != 0){
        canvasGroup.alpha = 0;
      }
    }
  }
}
