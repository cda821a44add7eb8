/*
 * Drives the extras dialogue: it fades and slides the dialogue with two tweens, switches its
 * achievements, help and credits tabs, and restyles its fonts. Awake hooks callbacks that write
 * alpha and anchored position, and Update advances both tweens each frame. ExtrasView calls the
 * show and hide animations, and Escape or the close button asks it to hide.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EvlaLor {
  public class ExtrasDialogueView : MonoBehaviour {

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

    /// <summary>
    /// Found on this object or its nearest ancestor on each access; Update and OnCloseButtonClick
    /// need it present.
    /// </summary>
    private ExtrasView _extrasView{
      get{ return GetComponentInParent<ExtrasView>(); }
    }

    public AchievementsContentView achievementsContentView;

    public FloatTween alphaTween = new FloatTween();
    public Vector2Tween positionTween = new Vector2Tween();
    public ExtrasPanelView[] ExtrasPanels;
    public TabsView[] tabs;


    void Awake() {
      setUIValues();
      alphaTween.OnChange += OnChangeAlphaTween;
      positionTween.OnChange += OnChange;
    }

    /// <summary>
    /// Deletes the saved achievements, then refreshes every achievement icon so the list shows the
    /// reset state.
    /// </summary>
    private void resetAchievements(){
      MonoSingleton<Main>.Instance.LocalStorage.DeleteAchievements();

      foreach(AchievementView achievement in achievementsContentView.achievementsArray){
        achievement.UpdateIcon();
      }
    }

    private void setUIValues() {

    }

    private void OnChangeAlphaTween(float currentValue) {
      canvasGroup.alpha = currentValue;
    }

    private void OnChange(Vector2 currentValue) {
      rectTransform.anchoredPosition = currentValue;
    }

    void Update() {

      alphaTween.Loop();
      positionTween.Loop();

      // When no slide is running, the panel snaps back to the origin, so it returns to (0, 0)
      // after SlideLeft ends and the next slide starts from there.
      if (!positionTween.tweening && rectTransform.anchoredPosition != new Vector2(0, 0)) {
        ResetPosition();
      }

      // Hide is called only while the parent reports itself visible, so repeated presses during
      // the fade-out don't restart it.
      if (Input.GetKeyDown(KeyCode.Escape)) {
        if(_extrasView.isVisible) {
          _extrasView.Hide();
        }
      }
    }


    public void FadeIn(float time = 0.4f) {
      alphaTween.Tween(canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    public void FadeOut() {
      alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    /// <summary>
    /// Starts 200 units left of the current position and tweens back to it; from (0, 0), that is
    /// (-200, 0) to (0, 0).
    /// </summary>
    public void SlideRight() {
      float time = 0.5f;
      Vector2 oldPosition = new Vector2(rectTransform.anchoredPosition.x - 200, rectTransform.anchoredPosition.y);
      positionTween.Tween(oldPosition, rectTransform.anchoredPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
    }

    /// <summary>
    /// Tweens from the current position to 200 units left of it, the reverse of SlideRight.
    /// </summary>
    public void SlideLeft() {
      float time = 0.5f;
      Vector2 oldPosition = new Vector2(rectTransform.anchoredPosition.x - 200, rectTransform.anchoredPosition.y);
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

    public bool IsAnimating() {
      return positionTween.tweening || alphaTween.tweening;
    }

    public void ResetPosition() {
      rectTransform.anchoredPosition = new Vector2(0, 0);
    }




    public void OnAchievementsTabClick(){
      SoundController.Instance.PlayButtonSound ();
      SetActive(TabPanelTypes.ACHIEVEMENTS);
    }

    public void OnHelpTabClick(){
      SoundController.Instance.PlayButtonSound ();
      SetActive(TabPanelTypes.HELP);
    }

    public void OnCreditsTabClick(){
      SoundController.Instance.PlayButtonSound ();
      SetActive(TabPanelTypes.CREDITS);
    }

    public void OnCloseButtonClick (){
      SoundController.Instance.PlayButtonSound ();
      _extrasView.Hide ();
    }

    public void OnButtonClick (){
      SoundController.Instance.PlayButtonSound ();
    }

    public void OnResetButtonClick (){
      SoundController.Instance.PlayButtonSound ();
      // resetAchievements is handed to the modal as a callback, with null for the other one, so
      // the wipe happens only through the modal.
      ModalController.Instance.Choice("Warning!", "This will reset the achievement list and you will lose all progress, are you sure you want to continue?", resetAchievements, null);
    }

    public void OnBackButtonClick (){
      SoundController.Instance.PlayButtonSound ();

    }

    /// <summary>
    /// Text components get Arial and TextMeshPro components get Liberation Sans; an object with
    /// both gets both. On handheld devices with fontStyleValue 1, the TextMeshPro size is forced to
    /// 18.
    /// </summary>
    public void AdjustFont() {
      Transform[] transformsChildrenObjects = base.gameObject.GetComponentsInChildren<Transform>();
      foreach (Transform currentTransformObject in transformsChildrenObjects) {

        if (currentTransformObject.gameObject.GetComponent<Text>() != null) {
          FontHelper.AdjustFontStyle (currentTransformObject.gameObject.GetComponent<Text>(), FontHelper.FONT_ARIAL);
        }

        if (currentTransformObject.gameObject.GetComponent<TextMeshProUGUI>() != null) {
          FontHelper.AdjustTMPFontStyle (currentTransformObject.gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);

          if(MonoSingleton<Main>.Instance.GlobalSettings.fontStyleValue == 1 && SystemInfo.deviceType == DeviceType.Handheld) {
            currentTransformObject.gameObject.GetComponent<TextMeshProUGUI>().fontSize = 18;
          }
        }
      }
    }


    /// <summary>
    /// The matching tab becomes non-interactable to mark it as current, and only matching panels
    /// get alpha 1. A type with no match leaves every tab clickable and every panel at 0.
    /// </summary>
    public void SetActive(TabPanelTypes type){
      for(int i = 0; i < tabs.Length; i++){
        if(tabs[i].type.Equals(type)){
          tabs[i].tabBtn.interactable = false;
        }else{
          tabs[i].tabBtn.interactable = true;
        }
      }

      for(int i = 0; i < ExtrasPanels.Length; i++){
        if(ExtrasPanels[i].type.Equals(type)){
          ExtrasPanels[i].gameObject.GetComponent<CanvasGroup>().alpha = 1;
        }else{
          ExtrasPanels[i].gameObject.GetComponent<CanvasGroup>().alpha = 0;
        }
      }

      AdjustFont();
    }
  }
}
