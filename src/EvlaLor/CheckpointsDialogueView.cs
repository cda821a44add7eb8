/*
 * Builds a scrollable list with one toggle per stored checkpoint in the checkpoint manager, and
 * turning a toggle on turns off the toggles with a different knot ID. The load button is enabled
 * only while some toggle is on. Loading asks for confirmation through a modal, then loads the
 * selected toggle's knot and hides the parent checkpoint manager view. Fading and sliding come
 * from two tweens that Update advances every frame, and their change callbacks write the canvas
 * group alpha and the anchored position. Whenever the position tween is idle the panel is snapped
 * back to the origin, so a slide only offsets it while it runs.
 */
using Ink.Runtime;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RengeGames;
using TMPro;

namespace EvlaLor
{
    public class CheckpointsDialogueView : MonoBehaviour
    {
        public ScrollRect scrollView;
        public GameObject content;
        /// <summary>
        /// One is instantiated per checkpoint, and this variant is used on non-handheld devices.
        /// </summary>
        public GameObject locationTogglePrefab;
        public GameObject locationTogglePrefabMobile;
        public Button loadBtn;

        /// <summary>
        /// Advanced in Update, and its OnChange callback writes the canvas group alpha.
        /// </summary>
        public FloatTween alphaTween = new FloatTween();
        public Vector2Tween positionTween = new Vector2Tween();

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public CanvasGroup canvasGroup
        {
            get { return GetComponent<CanvasGroup>(); }
        }

        private CheckpointManagerView _checkpointManagerView
        {
            // Looked up on every access rather than cached; GetComponentInParent checks this
            // object first, then its ancestors.
            get { return GetComponentInParent<CheckpointManagerView>(); }
        }

        private void Awake()
        {
            alphaTween.OnChange += OnChangeAlphaTween;
            positionTween.OnChange += OnChange;
            // Starts disabled, and from then on Update recomputes it every frame from the toggle
            // selection.
            loadBtn.interactable = false;
        }

        private void _destroyContent()
        {
            // Destroy is deferred until the end of the frame, so the old toggles stay children
            // until then.
            int length = content.transform.childCount;
            for (int i = length - 1; i >= 0; i--)
            {
                Destroy(content.transform.GetChild(i).gameObject);
            }
        }

        public void ConstructUI()
        {
            // Clears the old toggles first, so repeated calls rebuild the list rather than
            // appending to it.
            _destroyContent();
            foreach (Checkpoint checkpoint in CheckpointManager.Instance.CheckpointsStorage.checkpoints)
            {
                GameObject checkpointToggle;
                // Handheld devices get the mobile prefab and everything else gets the desktop one.
                if (SystemInfo.deviceType == DeviceType.Handheld)
                {
                    checkpointToggle = Instantiate (locationTogglePrefabMobile);
                }else{
                    checkpointToggle = Instantiate (locationTogglePrefab);
                }
                checkpointToggle.GetComponent<CheckpointToggle>().knotID = checkpoint.storyKnot;
                checkpointToggle.GetComponent<Toggle>().isOn = false;
                // The captured checkpointToggle is declared inside the loop body, so each listener
                // refers to its own toggle.
                checkpointToggle.GetComponent<Toggle>().onValueChanged.AddListener((value) =>
                {
                    // Reacts only when the toggle turns on; turning it off, including from
                    // SwitchOffPreviouslyActiveToggles, does nothing here.
                    if(checkpointToggle.GetComponent<Toggle>().isOn){
                        SwitchOffPreviouslyActiveToggles(checkpointToggle.GetComponent<CheckpointToggle>().knotID);
                    }
                });
                checkpointToggle.GetComponentInChildren<TextMeshProUGUI>().text = checkpoint.location;
                // With worldPositionStays false, the prefab's local layout values are kept instead
                // of its world position.
                checkpointToggle.transform.SetParent(content.transform, false);
            }
            StartCoroutine(_scrollToBot());
        }

        System.Collections.IEnumerator _scrollToBot()
        {
            // Waits until the end of the frame so layout has sized the new content; a vertical
            // normalized position of 0 is the bottom of the scroll view.
            yield return new WaitForEndOfFrame();
            scrollView.verticalNormalizedPosition = 0f;
        }

        /// <summary>
        /// Plays the button sound, then turns off every other toggle that is on. Toggles whose knot
        /// ID equals the given one are left alone, so two toggles sharing a knot ID can both stay
        /// on.
        /// </summary>
        private void SwitchOffPreviouslyActiveToggles(string knot)
        {
            SoundController.Instance.PlayButtonSound();
            int length = content.transform.childCount;
            for (int i = length - 1; i >= 0; i--)
            {
                GameObject child = content.transform.GetChild(i).gameObject;
                if(!knot.Equals(child.GetComponent<CheckpointToggle>().knotID)){
                    if(child.GetComponent<Toggle>().isOn){
                        child.GetComponent<Toggle>().isOn = false;
                    }
                }
            }    
        }

        /// <summary>
        /// Scans from the last child backward and returns the first toggle that is on, or null when
        /// none is on. Update and LoadCheckpointAndHide both rely on it.
        /// </summary>
        private CheckpointToggle getSelectedCheckpointToggle(){
            int length = content.transform.childCount;
            for (int i = length - 1; i >= 0; i--)
            {
                GameObject child = content.transform.GetChild(i).gameObject;
                if(child.GetComponent<Toggle>().isOn){
                    return child.GetComponent<CheckpointToggle>();
                }
            }
            return null;
        }

        private void OnChangeAlphaTween(float currentValue)
        {
            canvasGroup.alpha = currentValue;
        }

        private void OnChange(Vector2 currentValue)
        {
            rectTransform.anchoredPosition = currentValue;
        }

        private void Update()
        {
            alphaTween.Loop();
            positionTween.Loop();

            // Once a slide finishes, this snaps the panel back to the origin, including after
            // SlideLeft has moved it 200 units left.
            if (!positionTween.tweening
                && this.rectTransform.anchoredPosition != new Vector2(0,0))
            {
                ResetPosition();
            }

            // Escape closes the panel only while the parent counts it visible, and it closes
            // through the parent.
            if (Input.GetKeyDown(KeyCode.Escape) && _checkpointManagerView.isVisible)
            {
                _checkpointManagerView.Hide();
            }

            if(getSelectedCheckpointToggle() != null){
                loadBtn.interactable = true;
            }else{
                loadBtn.interactable = false;
            }
        }

        /// <summary>
        /// Fades from the current alpha, so interrupting a running fade does not make the panel
        /// jump.
        /// </summary>
        public void FadeIn(float time = 0.4f)
        {
            alphaTween.Tween(canvasGroup.alpha, 1, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        public void FadeOut()
        {
            alphaTween.Tween(canvasGroup.alpha, 0, 0.2f, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// From an origin of (0,0), this tweens from (-200,0) back to (0,0), so the panel slides in
        /// toward the right.
        /// </summary>
        public void SlideRight()
        {
            float time = .5f;
            Vector2 finalPosition = new Vector2(this.rectTransform.anchoredPosition.x - 200, this.rectTransform.anchoredPosition.y);
            positionTween.Tween(finalPosition, this.rectTransform.anchoredPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// From (0,0), this tweens to (-200,0), and Update then snaps the panel back to (0,0). When
        /// it runs alongside FadeOut, the 0.2 s fade reaches alpha 0 before the 0.5 s slide ends.
        /// </summary>
        public void SlideLeft()
        {
            float time = .5f;
            Vector2 finalPosition = new Vector2(this.rectTransform.anchoredPosition.x - 200, this.rectTransform.anchoredPosition.y);
            positionTween.Tween(this.rectTransform.anchoredPosition, finalPosition, time, AnimationCurve.EaseInOut(0, 0, 1, 1));
        }

        /// <summary>
        /// Sets alpha instantly; if an alpha tween is still running, its next Loop overwrites this
        /// value.
        /// </summary>
        public void Show()
        {
            canvasGroup.alpha = 1;
        }

        public void Hide()
        {
            canvasGroup.alpha = 0;
        }

        /// <summary>
        /// Any alpha above zero counts as shown, including partway through a fade.
        /// </summary>
        public bool IsShown()
        {
            return canvasGroup.alpha > 0;
        }

        public bool IsAnimating()
        {
            return positionTween.tweening || alphaTween.tweening;
        }

        public void ResetPosition()
        {
            this.rectTransform.anchoredPosition = new Vector2(0,0);
        }

        /// <summary>
        /// Jumps to a fixed knot, whatever toggle is selected.
        /// </summary>
        public void OnLoadCheckpointButtonClick()
        {
            SoundController.Instance.PlayButtonSound();
            StoryController.Instance.OnClickChoiceViewCheckpointChoice("rove_the_woods");
        }

        public void onLoadButtonClick()
        {
            SoundController.Instance.PlayButtonSound();
            // LoadCheckpointAndHide is passed to the modal as its callback.
            ModalController.Instance.Choice("Warning!", "Loading this checkpoint will erase the current state! Are you sure you want to proceed?", LoadCheckpointAndHide);
        }

        public void LoadCheckpointAndHide()
        {
            // Expects a toggle to be on, which is the only case in which Update leaves the load
            // button interactable.
            getSelectedCheckpointToggle().LoadCheckPoint();
            _checkpointManagerView.Hide();
        }

        public void OnCloseButtonClick()
        {
            SoundController.Instance.PlayButtonSound();
            _checkpointManagerView.Hide();
        }

        public void OnToggleClick(){
            SoundController.Instance.PlayButtonSound();
        }

        /// <summary>
        /// Visits this object and its active descendants, giving legacy Text the Arial style and
        /// TextMeshPro text the Liberation Sans style. TextMeshPro text is also set to size 18 when
        /// fontStyleValue is 1.
        /// </summary>
        public void AdjustFont()
        {
            var allObjects = this.gameObject.GetComponentsInChildren<Transform>();
            for (var i = 0; i < allObjects.Length; i++)
            {
                if (allObjects[i].gameObject.GetComponent<Text>() != null)
                {
                    FontHelper.AdjustFontStyle(allObjects[i].gameObject.GetComponent<Text>(), FontHelper.FONT_ARIAL);
                }
                if (allObjects[i].gameObject.GetComponent<TextMeshProUGUI>() != null)
                {
                    FontHelper.AdjustTMPFontStyle(allObjects[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
                    if (Main.Instance.GlobalSettings.fontStyleValue == 1)
                    {
                        allObjects[i].gameObject.GetComponent<TextMeshProUGUI>().fontSize = 18;
                    }   
                }
            }
        }
    }
}
