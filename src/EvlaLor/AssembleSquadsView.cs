/*
 * Modal container for the squad dialogue. Show makes the container opaque, sets the overlay to
 * half alpha, then restyles the dialogue and fades and slides it in. Hide clears the overlay and
 * animates the dialogue out. Update sets the container's alpha to 0 only after the dialogue's
 * tweens finish, so the exit animation stays visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  [RequireComponent(typeof(CanvasGroup))]
  public class AssembleSquadsView : MonoBehaviour
  {
    #region Properties

    public Image overlay {
      get { return gameObject.GetComponent<Image>(); }
    }

    public CanvasGroup canvasGroup {
      get { return gameObject.GetComponent<CanvasGroup>(); }
    }

    #endregion

    #region Methods

    void OnEnable () {
      // Being the last sibling makes this view draw above its sibling UI elements each time it is
      // enabled.
      transform.SetAsLastSibling();
    }

    public void Show () {
      this.isVisible           = true;
      this.canvasGroup.alpha = 1;
      this.overlay.color     = new Color(this.overlay.color.r, this.overlay.color.g, this.overlay.color.b, 0.5f);

      this.assembleSquadsDialogueView.AdjustFont();
      this.assembleSquadsDialogueView.FadeIn(0.4f);
      this.assembleSquadsDialogueView.SlideRight();
    }

    public void Hide () {
      this.isVisible           = false;
      this.overlay.color     = new Color(this.overlay.color.r, this.overlay.color.g, this.overlay.color.b, 0);

      this.assembleSquadsDialogueView.FadeOut();
      this.assembleSquadsDialogueView.SlideLeft();
    }

    void Update () {
      if (!this.isVisible && !this.assembleSquadsDialogueView.IsAnimating() && this.canvasGroup.alpha != 0) {
        this.canvasGroup.alpha = 0;
      }
    }
    #endregion

    #region Variables

    public AssembleSquadsDialogueView assembleSquadsDialogueView;
    public bool isVisible;
    #endregion
  }
}
