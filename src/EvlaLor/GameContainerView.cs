/*
 * Opens and closes the game book overlay and keeps the book panel's fade and slide in step with
 * the story's choice container. After a close, Update zeroes the group's alpha only once the
 * book's tweens have stopped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor{
  public class GameContainerView : MonoBehaviour {
    public GameBookContainerView gamebookContainerView;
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

    public void Show(){
      isVisible = true;
      canvasGroup.alpha = 1;
      overlay.color =  new Color (overlay.color.r, overlay.color.g, overlay.color.b, 0.39f);
      gamebookContainerView.FadeIn();
      gamebookContainerView.SlideBottom ();

      // The choice container fades in only while the scroll-to-bottom view is hidden, but Hide
      // fades it out in every case.
      if(!StoryController.Instance.scrollToBottomView.isVisible){
        StoryController.Instance.choiceContainerView.FadeIn();
      }

    }

    public void Hide(){
      isVisible = false;
      overlay.color =  new Color (overlay.color.r, overlay.color.g, overlay.color.b, 0);
      gamebookContainerView.FadeOut();
      gamebookContainerView.SlideTop ();
      StoryController.Instance.choiceContainerView.FadeOut();
    }

    void Update(){
      if(!isVisible && !gamebookContainerView.IsAnimating() && canvasGroup.alpha != 0){
        canvasGroup.alpha = 0;
      }
    }

  }
}
