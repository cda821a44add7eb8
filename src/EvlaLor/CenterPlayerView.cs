/*
 * Shows a panel at the center of the screen that appears and disappears along with the game
 * container reported by StoryController. Each frame, Update drives both tweens and snaps the panel
 * back to the position recorded in Start whenever no slide is running. It then compares the
 * container's isVisible with its own _isVisible flag, and starts one slide and fade for each
 * change. Pointer and click handlers pass on to the tooltip controller and the action bar on
 * StoryController.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;

// Shows Player details on center of screen

namespace EvlaLor
{
  public class CenterPlayerView : MonoBehaviour
  {
    public FloatTween alphaTween = new FloatTween();
    public Vector2Tween positionTween = new Vector2Tween();

    bool _isVisible = false;

    Vector2 initOnScreenPosition = new Vector2 (0f, 0f);

    public RectTransform rectTransform { get { return (RectTransform)transform; } }


    public CanvasGroup canvasGroup { get { return GetComponent<CanvasGroup>(); } }

    void Awake()
    {
      alphaTween.OnChange += OnChangeAlphaTween;
      positionTween.OnChange += OnChange;
      Hide();
    }

    private void OnChangeAlphaTween(float currentValue)
    {
      canvasGroup.alpha = currentValue;
    }

    private void OnChange(Vector2 currentValue)
    {
      rectTransform.anchoredPosition = currentValue;
    }


    private void Start()
    {
      // Recorded in Start, after Awake, as the resting position that slides start from and
      // ResetPosition returns to.
      this.initOnScreenPosition = this.rectTransform.anchoredPosition;
    }
    // Update is called once per frame
    void Update()
    {
      alphaTween.Loop();
      positionTween.Loop();

      // A finished SlideTop leaves the panel 50 units to the right of its resting place. This
      // check puts it back once the tween stops, by which time the 0.2 s fade-out has already
      // hidden it.
      if (!this.positionTween.tweening && this.rectTransform.anchoredPosition != this.initOnScreenPosition)
      {
        ResetPosition();
      }

      if (StoryController.Instance.GameContainerView.isVisible)
      {
        // _isVisible changes as soon as FadeIn or FadeOut is called, so each visibility change of
        // the container starts only one animation.
        if (this._isVisible)
        {
          return;
        }

        SlideBottom();
        FadeIn(0.4f);
      }
      else
      {
        if (this._isVisible)
        {
          SlideTop();
          FadeOut();
        }
        else
        {
          return;
        }
      }
    }

    public void FadeIn(float time = 0.4f)
    {
      this._isVisible = true;
      alphaTween.Tween(canvasGroup.alpha, 1.0f, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut()
    {
      this._isVisible = false;
      alphaTween.Tween(canvasGroup.alpha, 0f, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void SlideBottom()
    {
      float moveTime = 0.5f;
      // The panel starts 50 units to the right of its resting x and eases back over 0.5 s, e.g.
      // from 50 to 0 when it rests at 0.
      Vector2 prevPos = new Vector2(this.rectTransform.anchoredPosition.x + 50f, this.rectTransform.anchoredPosition.y);

      positionTween.Tween(prevPos, this.rectTransform.anchoredPosition, moveTime, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void SlideTop()
    {
      float moveTime = 0.5f;
      Vector2 newPos = new Vector2(this.rectTransform.anchoredPosition.x + 50f, this.rectTransform.anchoredPosition.y);

      positionTween.Tween(this.rectTransform.anchoredPosition, newPos, moveTime, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void Show()
    {
      this._isVisible = true;
      this.canvasGroup.alpha = 1f;
    }

    public void Hide()
    {
      this._isVisible = false;
      this.canvasGroup.alpha = 0f;
    }

    public bool IsShown()
    {
      // Unlike _isVisible, this stays true while a fade-out is still running, until alpha reaches
      // 0.
      return this.canvasGroup.alpha > 0f;
    }

    public bool IsAnimating()
    {
      return (this.positionTween.tweening || this.alphaTween.tweening);
    }

    public void ResetPosition()
    {
      this.rectTransform.anchoredPosition = this.initOnScreenPosition;
    }

    // --------------------- CLICKS ---------------------

    public void OnClickPlayerDetailsUIBar()
    {
      StoryController.Instance.ActionBarView.OnCenterButtonClick();
    }

    public void OnPointerEnter(GameObject uiObject)
    {
      // No tooltip is shown while the panel is sliding.
      if (this.positionTween.tweening)
      {
        return;
      }

      StoryController.Instance.GetComponent<UITooltipController>().OnPointerEnter(uiObject);
    }

    // Gets called when the Pointer
    // moves away from our button.    
    public void OnPointerExit()
    {
      StoryController.Instance.GetComponent<UITooltipController>().OnPointerExit();
    }

  }
}
