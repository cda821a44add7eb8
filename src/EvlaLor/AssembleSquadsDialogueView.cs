/*
 * A dialogue where the player spreads units over four squad types (wolves, bears, deer and foxes)
 * with plus and minus buttons. Each squad's count lives only in its label text, and a running
 * total is checked against a limit. The Finish button works only when the total equals the limit;
 * it then hides the parent view and passes the counts and the stored Ink Choice to
 * StoryController. Fades and slides come from FloatTween and Vector2Tween. Update advances them
 * every frame, and their OnChange handlers write CanvasGroup alpha and anchoredPosition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Ink.Runtime;

namespace EvlaLor
{
  [RequireComponent(typeof(CanvasGroup))]
  public class AssembleSquadsDialogueView : MonoBehaviour
  {
    #region Properties

    public Choice Choice
    {
      get { return this.choice; }
      set { this.choice = value; }
    }

    public RectTransform rectTransform
    {
      get { return (RectTransform)transform; }
    }

    public CanvasGroup canvasGroup
    {
      get { return gameObject.GetComponent<CanvasGroup>(); }
    }

    private AssembleSquadsView _assembleSquadsView {
      get { return gameObject.GetComponentInParent<AssembleSquadsView>(); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Finish starts disabled because the starting total (4) is not the limit (14). UpdateTotal is
    /// what later enables it.
    /// </summary>
    void Awake () {
      this.alphaTween.OnChange  += OnChangeAlphaTween;
      this.positionTween.OnChange += OnChange;
      this.finishBtn.interactable = false;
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

      // When no slide is running, the dialogue snaps back to the origin. This undoes the 200-unit
      // offset that SlideLeft leaves behind, so the next SlideRight starts from (0,0).
      if (!this.positionTween.tweening && rectTransform.anchoredPosition != new Vector2(0, 0)) {
        ResetPosition();
      }
    }

    public void AdjustFont() {
      Transform[] gameObjectList = gameObject.GetComponentsInChildren<Transform>();

      // GetComponentsInChildren also returns this object's own Transform, so the root is restyled
      // as well.
      for(int i=0; i< gameObjectList.Length; i++)
      {
        // Set Font style for text components
        if (gameObjectList[i].gameObject.GetComponent<Text>() != null)
        {
          FontHelper.AdjustFontStyle(gameObjectList[i].gameObject.GetComponent<Text>(), FontHelper.FONT_ARIAL);
        }

        // Set Font style for TMPT components
        if (gameObjectList[i].gameObject.GetComponent<TextMeshProUGUI>() != null)
        {
          FontHelper.AdjustTMPFontStyle(gameObjectList[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
        }
      }
    }

    public void FadeIn (float time = 0.4f) {
      // The fade starts from the current alpha, so a fade that was cut short carries on without a
      // jump.
      this.alphaTween.Tween(this.canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut () {
      this.alphaTween.Tween(this.canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void SlideRight () {
      float time = 0.5f;
      // Starts 200 units left of the current position and ends at it, so the dialogue slides in
      // from the left.
      Vector2 from = new Vector2(this.rectTransform.anchoredPosition.x - 200, this.rectTransform.anchoredPosition.y);
      Vector2 to = this.rectTransform.anchoredPosition;
      positionTween.Tween(from, to, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void SlideLeft () {
      float time = 0.5f;
      // Moves 200 units left of the current position. Once the tween ends, Update resets the
      // position to (0,0).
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

    /// <summary>
    /// Any alpha above 0 counts as shown, including partway through a fade.
    /// </summary>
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
    /// Adds i to the running total and redraws the label. The number turns red when it is below 1
    /// or above the limit. For example, 13 plus 1 gives "Total: 14 / 14" in white with Finish
    /// enabled; 15 is red with Finish disabled.
    /// </summary>
    private void UpdateTotal(int i) {
      this.totalSquads                  = this.totalSquads + i;

      string totalColor                 = "<color=#ffffff>###</color>";
      string totalAlertColor            = "<color=#ff0000>###</color>";
      string totalColorReplaceValue     = string.Empty;

      // Each squad can reach 9 and there are four squads, so the total can go past the 14 limit.
      if (this.totalSquads > this.limit || this.totalSquads < 1) {
        totalColorReplaceValue          = totalAlertColor.Replace("###", this.totalSquads.ToString());
      } else {
        totalColorReplaceValue          = totalColor.Replace("###", this.totalSquads.ToString());
      }

      total.text                        = "Total: " + totalColorReplaceValue + " / " + this.limit;

      // Finish is enabled only when the total equals the limit exactly, never when it is below or
      // above.
      if (this.totalSquads == this.limit) {
        this.finishBtn.interactable     = true;
      } else {
        this.finishBtn.interactable     = false;
      }
    }

    public void OnClickIncButton(string squadType) {
      SoundController.Instance.PlayButtonSound();

      int value                         = 0;
      TextMeshProUGUI textMeshProTarget = null;
      switch (squadType)
      {
        case "wolves":
          textMeshProTarget             = this.wolvesValue;
          break;
        case "bears":
          textMeshProTarget             = this.bearsValue;
          break;
        case "deer":
          textMeshProTarget             = this.deerValue;
          break;
        case "foxes":
          textMeshProTarget             = this.foxesValue;
          break;
        default:
          break;
      }

      // The label text is the squad's current count. For example, "9" plus 1 gives 10, which is
      // over limitSingleSquadUnit, so nothing changes.
      value                             = int.Parse(textMeshProTarget.text) + 1;

      if (value <= this.limitSingleSquadUnit) {
        textMeshProTarget.text          = value.ToString();
        UpdateTotal(1);
      }
    }

    public void OnClickDecButton(string squadType) {
      SoundController.Instance.PlayButtonSound();

      int value                         = 0;
      TextMeshProUGUI textMeshProTarget = null;
      switch (squadType)
      {
        case "wolves":
          textMeshProTarget             = this.wolvesValue;
          break;
        case "bears":
          textMeshProTarget             = this.bearsValue;
          break;
        case "deer":
          textMeshProTarget             = this.deerValue;
          break;
        case "foxes":
          textMeshProTarget             = this.foxesValue;
          break;
        default:
          break;
      }

      // A squad cannot go below 1: "1" minus 1 gives 0, which fails the check, so neither the
      // label nor the total changes.
      value                             = int.Parse(textMeshProTarget.text) - 1;

      if (value > 0) {
        textMeshProTarget.text          = value.ToString();
        UpdateTotal(-1);
      }
    }

    /// <summary>
    /// Maps the squad type to an index into squadIcons and squadInfo: wolves 0, bears 1, deer 2,
    /// foxes 3. An unrecognised type falls back to index 0 with the wolves name.
    /// </summary>
    public void OnPointerEnter(string squadType) {
      int index         = 0;
      string squadName  = "Nameless Wolves";
      switch (squadType)
      {
        case "wolves":
          index         = 0;
          break;
        case "bears":
          index         = 1;
          squadName     = "Nameless Bears";
          break;
        case "deer":
          index         = 2;
          squadName     = "Nameless Deer";
          break;
        case "foxes":
          index         = 3;
          squadName     = "Nameless Foxes";
          break;
        default:
          break;
      }

      // The tooltip appears only when the dialogue is fully opaque, not during fades.
      if (this.GetComponent<CanvasGroup>().alpha == 1)
        StoryController.Instance.ShowTooltip(this.squadIcons[index], this.squadInfo[index], squadName);
    }

    public void OnPointerExit() {
      StoryController.Instance.HideTooltip();
    }

    /// <summary>
    /// The dialogue is hidden first. Then a dictionary is built by parsing the four labels, and it
    /// is handed over with the Choice set earlier through the Choice property.
    /// </summary>
    public void OnClickFinishButton() {
      SoundController.Instance.PlayButtonSound();

      // close thsi screen
      _assembleSquadsView.Hide();

      // Choose a route
      Dictionary<string, int> totalSquads = new Dictionary<string, int>()
      {
        { "wolves", int.Parse(this.wolvesValue.text) },
        { "bears", int.Parse(this.bearsValue.text) },
        { "deer", int.Parse(this.deerValue.text) },
        { "foxes", int.Parse(this.foxesValue.text) }
      };

      StoryController.Instance.OnClickAssembleSquadsFinishButton(totalSquads, this.choice);
    }
    #endregion

    #region Variables

    /// <summary>
    /// squadIcons and squadInfo are read by index in the order wolves, bears, deer, foxes, so each
    /// needs at least four entries.
    /// </summary>
    public Sprite[] squadIcons;

    public string[] squadInfo;

    public TextMeshProUGUI wolvesValue;
    public TextMeshProUGUI bearsValue;
    public TextMeshProUGUI deerValue;
    public TextMeshProUGUI foxesValue;

    public TextMeshProUGUI total;

    public Button finishBtn;

    private Choice                choice;
    public FloatTween             alphaTween = new FloatTween();

    public Vector2Tween           positionTween = new Vector2Tween();
    /// <summary>
    /// totalSquads changes only through UpdateTotal, so its starting value must equal the sum of
    /// the labels' initial counts.
    /// </summary>
    private int totalSquads = 4;
    private int limit = 14;
    /// <summary>
    /// The maximum count for one squad; the minimum is 1, enforced in OnClickDecButton.
    /// </summary>
    private int limitSingleSquadUnit = 9;

    #endregion
  }
}
