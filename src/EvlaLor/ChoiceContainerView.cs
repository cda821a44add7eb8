using UnityEngine;

namespace EvlaLor {
  /// <summary>
  /// Holds the story's choice buttons; fades out while the story is scrolled up or hidden.
  /// </summary>
  [RequireComponent (typeof (CanvasGroup))]
  public class ChoiceContainerView : MonoBehaviour {
    public FloatTween alphaTween = new FloatTween();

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
      alphaTween.Tween(canvasGroup.alpha, 1, 0.4f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut(){
      alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }
  }
}
