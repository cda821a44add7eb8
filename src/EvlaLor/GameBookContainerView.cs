/*
 * Animates the game book panel in and out with an alpha tween and a position tween, both advanced
 * in Update each frame. It starts hidden because Awake sets alpha to 0 after hooking the tween
 * callbacks. GameContainerView pairs FadeIn with SlideBottom and FadeOut with SlideTop.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EvlaLor {
  public class GameBookContainerView : MonoBehaviour {

    public RectTransform rectTransform{
      get{
        return (RectTransform)transform;
      }
    }

    public CanvasGroup canvasGroup {
      get{
        return GetComponent<CanvasGroup>();
      }
    }

    private GameContainerView _gameContainerView{
      get{ return GetComponentInParent<GameContainerView>(); }
    }

    public FloatTween alphaTween = new FloatTween();
    public Vector2Tween positionTween = new Vector2Tween();


    private void OnChangeAlphaTween(float currentValue) {
      canvasGroup.alpha = currentValue;
    }

    private void OnChange(Vector2 currentValue) {
      rectTransform.anchoredPosition = currentValue;
    }


    void Awake() {
      alphaTween.OnChange += OnChangeAlphaTween;
      positionTween.OnChange += OnChange;
      Hide();
    }


    void Update() {

      alphaTween.Loop();
      positionTween.Loop();

      // At rest the panel snaps to the origin, so slides start from (0, 0) and SlideTop's end
      // point is not kept.
      if (!positionTween.tweening && rectTransform.anchoredPosition != new Vector2(0, 0)) {
        ResetPosition();
      }
    }


    public void FadeIn(float time = 0.2f) {
      alphaTween.Tween(canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut() {
      alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    /// <summary>
    /// Tweens from 200 units above the current position down to it; from (0, 0), that is (0, 200)
    /// to (0, 0).
    /// </summary>
    public void SlideBottom() {
      float time = 0.5f;
      Vector2 oldPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + 200);

      positionTween.Tween(oldPosition, rectTransform.anchoredPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    /// <summary>
    /// Tweens from the current position up by 200, the reverse of SlideBottom.
    /// </summary>
    public void SlideTop() {
      float time = 0.5f;
      Vector2 oldPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + 200);

      positionTween.Tween(rectTransform.anchoredPosition, oldPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }




    public void Show() {
      canvasGroup.alpha = 1;
    }

    public void Hide() {
      canvasGroup.alpha = 0;
    }

    public bool IsShown() {
      return canvasGroup.alpha > 0;
    }

    /// <summary>
    /// GameContainerView waits for this to turn false before zeroing its own alpha.
    /// </summary>
    public bool IsAnimating() {
      return positionTween.tweening || alphaTween.tweening;
    }

    public void ResetPosition() {
      rectTransform.anchoredPosition = new Vector2(0, 0);
    }
  }
}
