/*
 * Shows or hides the loading screen at once, or fades its CanvasGroup alpha over 0.2 seconds with
 * a tween advanced in Update.
 */
using UnityEngine;
using TMPro;

namespace EvlaLor {
  [RequireComponent (typeof (CanvasGroup))]
  public class LoadingScreenView : MonoBehaviour {
    public FloatTween alphaTween = new FloatTween();

    public CanvasGroup canvasGroup {
      get{
        return this.gameObject.GetComponent<CanvasGroup>();
      }
    }

    void Awake() {
      // This handler is what copies tween values into the alpha.
      alphaTween.OnChange += OnChangeAlphaTween;
    }

    private void OnChangeAlphaTween(float currentValue) {
      canvasGroup.alpha = currentValue;
    }

    public void Show() {
      canvasGroup.alpha = 1;
    }

    public void Hide() {
      canvasGroup.alpha = 0;
    }

    void Update() {
      alphaTween.Loop();
    }

    public void FadeIn(){
      this.alphaTween.Tween(canvasGroup.alpha, 1, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut(){
      this.alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }
  }
}
