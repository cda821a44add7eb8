using UnityEngine;

namespace EvlaLor {
  /// <summary>
  /// The prompt shown while the story is scrolled up from its end; a click scrolls down to the
  /// choices. isVisible follows the last fade asked for, not the alpha.
  /// </summary>
  [RequireComponent (typeof (CanvasGroup))]
  public class ScrollToBottomView : MonoBehaviour {
    public FloatTween alphaTween = new FloatTween();
    public bool isVisible;

    public CanvasGroup canvasGroup {
      get{
        return GetComponent<CanvasGroup>();
      }
    }

    void Awake() {
      alphaTween.OnChange += OnChangeAlphaTween;
    }

    private void OnChangeAlphaTween(float currentValue) {
      canvasGroup.alpha = currentValue;
    }

    void Update() {
      alphaTween.Loop();
    }

    public void FadeIn(){
      isVisible = true;
      alphaTween.Tween(canvasGroup.alpha, 1, 0.4f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut(){
      isVisible = false;
      alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void OnClick(){
      SoundController.Instance.PlayButtonSound();
      StoryController.Instance.StoryContainerController.ScrollToBottom(GlobalConstants.TIME_LIST_NOTES_SCROLL_TO_BOTTOM);
    }
  }
}
