/*
 * Holds a loading bar whose fill starts empty and whose text pulser starts switched off. Its alpha
 * fade is advanced every frame in Update.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace EvlaLor {
  public class LoadingBarView : MonoBehaviour {
    public Image fill;
    public Text text;
    public FloatTween alphaTween = new FloatTween();

    public CanvasGroup canvasGroup {
      get{
        return this.gameObject.GetComponent<CanvasGroup>();
      }
    }

    /// <summary>
    /// Requires a GraphicPulser on the text's object; Awake uses it, so a missing one throws there.
    /// </summary>
    public GraphicPulser pulser{
      get{
        return text.gameObject.GetComponent<GraphicPulser>();
      }
    }

    void Awake() {
      ResetBarFill();
      pulser.enabled = false;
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

    public void ResetBarFill(){
      this.fill.fillAmount = 0;
    }

    void Update() {
      alphaTween.Loop();
    }

    /// <summary>
    /// Fades in over 0.4 seconds and out over 0.2 seconds, each starting from the current alpha.
    /// </summary>
    public void FadeIn(){
      this.alphaTween.Tween(canvasGroup.alpha, 1, 0.4f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut(){
      this.alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }
  }
}
