/*
 * Displays a titled announcement panel and animates its opacity and anchored position with two
 * tweens. Awake hooks each tween's OnChange so it writes to the CanvasGroup alpha or the
 * RectTransform, then hides the panel. Update calls Loop on both tweens every frame. Callers fill
 * the texts with CreateAnnouncementView, then animate with FadeIn, FadeOut or the Slide methods,
 * or change opacity at once with Show or Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;

namespace EvlaLor
{
  public class AnnouncementView : MonoBehaviour
  {
    // Animation
    public FloatTween alphaTween = new FloatTween();
    public Vector2Tween positionTween = new Vector2Tween();

    // UI DISPLAY
    public Text title;
    public Text body;
    public bool isVisible = false;

    public RectTransform rectTransform { get { return (RectTransform)transform; } }

    /// <summary>
    /// This is looked up on each access, so the object must have a CanvasGroup before Awake calls
    /// Hide.
    /// </summary>
    public CanvasGroup canvasGroup { get { return GetComponent<CanvasGroup>(); } }

    public void CreateAnnouncementView(string title, string body)
    {
      this.title.text = title;
      this.body.text = body;
    }

    void Awake()
    {
      alphaTween.OnChange += OnChangeAlphaTween;
      positionTween.OnChange += OnChange;
      Hide();
    }

    void OnEnable()
    {
      // Moving to the last sibling draws the panel above its parent's other children whenever it
      // is enabled.
      transform.SetAsLastSibling();
    }

    public void SetOnTopLayer()
    {
      transform.SetAsLastSibling();
    }

    public void OnCloseButtonClick()
    {
      FadeOut();
    }

    /// <summary>
    /// Walks this object and all its children, including the object itself. A Text that has a
    /// Button on itself or an ancestor gets FONT_CRIMSON_BOLD, any other Text gets FONT_ARIAL, and
    /// any TextMeshProUGUI gets FONT_TMP_LIBERATION_SANS.
    /// </summary>
    public void AdjustFont()
    {
      Transform[] allObjects = gameObject.GetComponentsInChildren<Transform>();
      for (int i = 0; i < allObjects.Length; i++)
      {
        if (allObjects[i].gameObject.GetComponent<Text>() != null)
        {
          if (allObjects[i].gameObject.GetComponentInParent<Button>() != null)
          {
            FontHelper.AdjustFontStyle(allObjects[i].gameObject.GetComponent<Text>(), FontHelper.FONT_CRIMSON_BOLD);
          }
          else
          {
            FontHelper.AdjustFontStyle(allObjects[i].gameObject.GetComponent<Text>(), FontHelper.FONT_ARIAL);
          }
        }

        if (allObjects[i].gameObject.GetComponent<TMPro.TextMeshProUGUI>() != null)
        {
          FontHelper.AdjustTMPFontStyle(allObjects[i].gameObject.GetComponent<TMPro.TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
        }
      }
    }

    public void Show()
    {
      this.canvasGroup.alpha = 1f;
      this.isVisible = true;
    }

    public void Hide()
    {
      this.canvasGroup.alpha = 0f;
      this.isVisible = false;
    }

    private void OnChangeAlphaTween(float currentValue)
    {
      canvasGroup.alpha = currentValue;
    }

    private void OnChange(Vector2 currentValue)
    {
      rectTransform.anchoredPosition = currentValue;
    }

    // Update is called once per frame
    void Update()
    {
      alphaTween.Loop();
      positionTween.Loop();
    }

    // --------------------- FADE ---------------------

    public void FadeIn(float time = 0.2f)
    {
      // isVisible flips when the fade starts, not when alpha reaches 1. The fade starts from the
      // current alpha, so it continues smoothly from a half-faded state.
      isVisible = true;
      alphaTween.Tween(canvasGroup.alpha, 1.0f, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }
    public void FadeOut()
    {
      isVisible = false;
      alphaTween.Tween(canvasGroup.alpha, 0f, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    // --------------------- SLIDE ---------------------

    public void SlideRight()
    {
      float moveTime = 0.5f;
      // The panel enters from the left: with anchoredPosition.x at 100, the tween starts at -100
      // and eases back to 100 over 0.5 s.
      Vector2 prevPos = new Vector2(this.rectTransform.anchoredPosition.x - 200, this.rectTransform.anchoredPosition.y);

      positionTween.Tween(prevPos, this.rectTransform.anchoredPosition, moveTime, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void SlideLeft()
    {
      float moveTime = 0.5f;
      // Moves the panel from its current position to 200 units further left over 0.5 s, and it
      // stays there.
      Vector2 newPos = new Vector2(this.rectTransform.anchoredPosition.x - 200, this.rectTransform.anchoredPosition.y);
      
      positionTween.Tween(this.rectTransform.anchoredPosition, newPos, moveTime, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }
  }
}
