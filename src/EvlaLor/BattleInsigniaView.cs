/*
 * A battle banner that shows one of three insignia sprites with fade and slide tweens. Awake hides
 * the root, picks the insignia Image, selects the ToBattle sprite and subscribes the tween
 * handlers. Update advances both tweens. Fades act on the root CanvasGroup, while slides move only
 * the insignia image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  [RequireComponent(typeof(CanvasGroup))]
  public class BattleInsigniaView: MonoBehaviour
  {
    #region Methods
    public void setType(InsigniaType type)
    {
      int index = 0;

      switch (type)
      {
        case InsigniaType.ToBattle:
          index = 0;
          break;
        case InsigniaType.Victory:
          index = 1;
          break;
        case InsigniaType.Defeat:
          index = 2;
          break;
      }

      this.insigniaType = type;
      // icons must hold at least three sprites, in the order ToBattle, Victory, Defeat.
      insigniaImage.sprite = icons[index];
    }

    #endregion

    #region Properties

    public RectTransform rectTransform
    {
      // Slides move the insignia image's RectTransform, not this object's own transform.
      get { return (RectTransform)insigniaImage.transform; }
    }

    public CanvasGroup insigniaCanvasGroup
    {
      get { return insigniaImage.GetComponent<CanvasGroup>(); }
    }
    public CanvasGroup canvasGroup
    {
      get { return GetComponent<CanvasGroup>(); }
    }
    #endregion

    #region Lifecycle Methods

    void Awake () {
      Hide();
      // Takes the second Image in hierarchy order (the root's own Image comes first if it has
      // one), so at least two Images are needed. This must run before setType, which writes to
      // insigniaImage.
      insigniaImage = gameObject.GetComponentsInChildren<Image>()[1];
      setType(InsigniaType.ToBattle);
      this.alphaTween.OnChange  += OnChangeAlphaTween;
      this.positionTween.OnChange += OnChange;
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
      // Unlike the dialogue views, nothing here resets the position after a slide, so SlideLeft
      // leaves the image 200 units left until ResetPosition is called.
      this.positionTween.Loop();
    }
    #endregion

    #region BaseView Methods

    public void FadeIn (float time = 0.4f) {
      this.alphaTween.Tween(this.canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut (float time = 0.4f) {
      this.alphaTween.Tween(this.canvasGroup.alpha, 0, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    /// <summary>
    /// Starts 200 units left of the current position and ends at it.
    /// </summary>
    public void SlideRight () {
      float time = 0.5f;
      Vector2 from = new Vector2(this.rectTransform.anchoredPosition.x - 200, this.rectTransform.anchoredPosition.y);
      Vector2 to = this.rectTransform.anchoredPosition;
      positionTween.Tween(from, to, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    /// <summary>
    /// Moves 200 units left of the current position and stays there until ResetPosition.
    /// </summary>
    public void SlideLeft () {
      float time = 0.5f;
      Vector2 to = new Vector2(this.rectTransform.anchoredPosition.x - 200, this.rectTransform.anchoredPosition.y);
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
    #endregion

    #region Variables

    public Sprite[] icons;

    public Image insigniaImage;

    public InsigniaType insigniaType;

    public FloatTween   alphaTween      = new FloatTween();

    public Vector2Tween positionTween   = new Vector2Tween();

    #endregion
  }
}
