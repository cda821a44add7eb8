/*
 * Modal container for the checkpoints dialogue. Show makes the container opaque, sets the overlay
 * to half alpha, rebuilds and restyles the dialogue, then fades and slides it in. Hide clears the
 * overlay and animates the dialogue out. Update zeroes the container's alpha after those tweens
 * end.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  [RequireComponent(typeof(CanvasGroup))]
  public class CheckpointManagerView : MonoBehaviour
  {
    #region Properties

    public Image overlay {
      get { return GetComponent<Image>(); }
    }

    public CanvasGroup canvasGroup {
      get { return GetComponent<CanvasGroup>(); }
    }

    #endregion

    #region Methods

    void OnEnable () {
      // Being the last sibling makes this view draw above its sibling UI elements.
      transform.SetAsLastSibling();
    }

    public void Show () {
      this.isVisible           = true;
      this.canvasGroup.alpha = 1;
      this.overlay.color     = new Color(this.overlay.color.r, this.overlay.color.g, this.overlay.color.b, 0.5f);

      // The UI is rebuilt before AdjustFont so that the newly built text also gets the font style.
      this.checkpointsDialogueView.ConstructUI();
      this.checkpointsDialogueView.AdjustFont();

      this.checkpointsDialogueView.FadeIn(0.4f);
      this.checkpointsDialogueView.SlideRight();
    }

    public void Hide () {
      this.isVisible           = false;
      this.overlay.color     = new Color(this.overlay.color.r, this.overlay.color.g, this.overlay.color.b, 0);

      this.checkpointsDialogueView.FadeOut();
      this.checkpointsDialogueView.SlideLeft();
    }

    void Update () {
      if (!this.isVisible && !this.checkpointsDialogueView.IsAnimating() && this.canvasGroup.alpha != 0) {
        this.canvasGroup.alpha = 0;
      }
    }
    #endregion

    #region Variables

    public CheckpointsDialogueView checkpointsDialogueView;
    public bool isVisible;
    #endregion
  }
}
