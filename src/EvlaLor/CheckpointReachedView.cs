/*
 * A "checkpoint reached" notice that fades in while pulsing, stays up and then fades out. Awake
 * caches the components and subscribes the alpha handler. Start hides the notice and stops the
 * pulse. Update advances the fade tween. PlayAnimation drives the sequence as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvlaLor
{
  [RequireComponent(typeof(CanvasGroup))]
  [RequireComponent(typeof(GraphicPulser))]
  public class CheckpointReachedView : MonoBehaviour
  {
    #region Methods

    private void Awake()
    {
      // The components are cached in Awake so they exist before Start calls Hide.
      graphicPulser = GetComponent<GraphicPulser>();
      canvasGroup = GetComponent<CanvasGroup>();
      this.alphaTween.OnChange += OnChangeAlphaTween;
    }
    
    private void OnChangeAlphaTween(float currentValue)
    {
      canvasGroup.alpha = currentValue;
    }

    void Start ()
    {
      Hide();
      graphicPulser.enabled = false;
      AdjustFont();
    }

    void Update()
    {
      this.alphaTween.Loop();
    }

    /// <summary>
    /// Must be started with StartCoroutine. The 5-second wait counts from the start of the 1-second
    /// fade-in, so the notice is fully visible for about 4 seconds before a 1-second fade-out.
    /// Pulsing stops as the fade-out begins.
    /// </summary>
    public IEnumerator PlayAnimation ()
    {
      // The font is applied again so that a style change made after Start also takes effect.
      AdjustFont();

      FadeIn(1f);
      setPulsing(true);

      yield return new WaitForSeconds(5);

      FadeOut();
      setPulsing(false);
    }

    public void AdjustFont() {
      FontHelper.AdjustTMPFontStyle(gameObject.GetComponentInChildren<TMPro.TextMeshProUGUI>(), FontHelper.FONT_TMP_CRIMSON_REGULAR);
    }

    public void setPulsing(bool isPulsing)
    {
      graphicPulser.enabled = isPulsing;
    }

    public void FadeIn (float time = 1f)
    {
      this.alphaTween.Tween(this.canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut ()
    {
      this.alphaTween.Tween(this.canvasGroup.alpha, 0, 1f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void Show()
    {
      canvasGroup.alpha = 1;
    }

    public void Hide()
    {
      canvasGroup.alpha = 0;
    }
    #endregion

    #region Variables

    private GraphicPulser graphicPulser;
    private CanvasGroup canvasGroup;
    public FloatTween alphaTween = new FloatTween();

    #endregion
  }
}
