/*
 * Modal container for the character sheet. Show makes the container opaque, sets the overlay to
 * half alpha, then fades the dialogue in and slides it down. Hide clears the overlay, starts the
 * exit tweens and raises OnCharacterSheetHide. Update zeroes the container's alpha once the
 * dialogue stops animating.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  [RequireComponent(typeof(CanvasGroup))]
  public class CharacterSheetView : MonoBehaviour
  {
    #region Events

    public delegate void OnOptionsHideDelegate();
    public event OnOptionsHideDelegate OnCharacterSheetHide;

    #endregion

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
      // Being the last sibling makes this view draw above its sibling UI elements.
      transform.SetAsLastSibling();
    }

    public void Show () {
      this.isVisible           = true;
      this.canvasGroup.alpha = 1;
      this.overlay.color     = new Color(this.overlay.color.r, this.overlay.color.g, this.overlay.color.b, 0.5f);

      this.characterSheetDialogueView.FadeIn(0.4f);
      this.characterSheetDialogueView.SlideBottom();
    }

    public virtual void Init()
    {

    }

    public void Hide () {
      this.isVisible           = false;
      this.overlay.color     = new Color(this.overlay.color.r, this.overlay.color.g, this.overlay.color.b, 0);

      this.characterSheetDialogueView.FadeOut();
      this.characterSheetDialogueView.SlideTop();

      // The event fires on every Hide call, including when the sheet is already hidden; the null
      // check skips it when nothing is subscribed.
      if (OnCharacterSheetHide != null)
      {
        OnCharacterSheetHide();
      }
    }

    void Update () {
      // The container stays visible until the dialogue's fade and slide finish, then drops to
      // alpha 0.
      if (!this.isVisible && !this.characterSheetDialogueView.IsAnimating() && this.canvasGroup.alpha != 0) {
        this.canvasGroup.alpha = 0;
      }
    }
    #endregion

    #region Variables

    public CharacterSheetDialogueView characterSheetDialogueView;
    public bool isVisible;
    #endregion
  }
}
