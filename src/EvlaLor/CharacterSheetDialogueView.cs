/*
 * The character sheet panel. It fades in and drops down from above when shown, and rises and fades
 * out when hidden. Awake subscribes the tween handlers and hides the panel. Update advances the
 * tweens, snaps the panel back to the origin after each slide, and closes the parent
 * CharacterSheetView on Escape. The close button also delegates to the parent's Hide, which starts
 * this panel's exit tweens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  [RequireComponent(typeof(CanvasGroup))]
  public class CharacterSheetDialogueView : MonoBehaviour
  {
    #region Properties

    public RectTransform rectTransform
    {
      get { return (RectTransform) transform; }
    }

    public CanvasGroup canvasGroup
    {
      get { return gameObject.GetComponent<CanvasGroup>(); }
    }

    private CharacterSheetView _characterSheetView
    {
      get { return gameObject.GetComponentInParent<CharacterSheetView>(); }
    }
    #endregion

    #region Methods

    void Awake () {
      this.alphaTween.OnChange  += OnChangeAlphaTween;
      this.positionTween.OnChange += OnChange;
      Hide();
    }

    void Start () {
      if(SystemInfo.deviceType == DeviceType.Handheld)
      {
        // On handheld devices the panel is drawn at 85 percent size.
        transform.localScale = new Vector2 (0.85f, 0.85f);
      }
    }

    private void OnChangeAlphaTween(float currentValue) {
      canvasGroup.alpha = currentValue;
    }

    private void OnChange(Vector2 currentValue) {
      rectTransform.anchoredPosition = currentValue;
    }

    // Update is called once per frame
    void Update () {
      this.alphaTween.Loop();
      this.positionTween.Loop();

      // After any slide the panel snaps back to (0,0). This undoes SlideTop's 200-unit offset so
      // the next SlideBottom starts from the origin.
      if (!this.positionTween.tweening && rectTransform.anchoredPosition != new Vector2(0, 0)) {
        ResetPosition();
      }
      // Escape closes the sheet only while it is shown, not during its fade-out.
      if(Input.GetKeyDown(KeyCode.Escape) && _characterSheetView.isVisible)
      {
        _characterSheetView.Hide();
      }

    }

    public void FadeIn (float time = 0.4f) {
      this.alphaTween.Tween(this.canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut () {
      this.alphaTween.Tween(this.canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void SlideBottom () {
      float time = 0.5f;
      // Starts 200 units above the current position and ends at it, so the panel drops into place.
      Vector2 from = new Vector2(this.rectTransform.anchoredPosition.x, this.rectTransform.anchoredPosition.y + 200);
      Vector2 to = this.rectTransform.anchoredPosition;
      positionTween.Tween(from, to, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void SlideTop () {
      float time = 0.5f;
      // Moves 200 units up from the current position. Update then resets it once the tween ends.
      Vector2 to = new Vector2(this.rectTransform.anchoredPosition.x, this.rectTransform.anchoredPosition.y + 200);
      Vector2 from = this.rectTransform.anchoredPosition;
      positionTween.Tween(from, to, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void Show () {
      this.canvasGroup.alpha = 1;
    }

    public void Hide () {
      this.canvasGroup.alpha = 0;
    }

    public bool IsShown () {
      return this.canvasGroup.alpha > 0;
    }

    public bool IsAnimating () {
      return (this.positionTween.tweening || this.alphaTween.tweening);
    }

    public void ResetPosition () {
      this.rectTransform.anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Plays the button sound, then runs the parent's Hide, which also raises its hide event.
    /// </summary>
    public void OnCloseButtonClick () {
      SoundController.Instance.PlayButtonSound();
      _characterSheetView.Hide();
    }
    #endregion

    #region Variables
    
    public List<Sprite>           skillIcons;
    private CanvasScaler          _canvasScaler;
    public FloatTween alphaTween = new FloatTween();

    public Vector2Tween positionTween = new Vector2Tween();

    #endregion
  }
}
