/*
 * Builds the story screen's notes and choice buttons. RenderNotes turns each entry of StoryNotes
 * into a note prefab with optional icon, text lines, continuation label and continue prompt, then
 * animates it in below earlier notes, shifting them and scrolling when space runs short, one note
 * at a time. Choice buttons are created in choiceGroupContainer, faded in by RenderChoices once
 * isNotesAnimationCompleted is set, and on a continue click cleared and destroyed before the
 * choice goes to StoryController.MakeChoice. IsTextAlreadySeen drops animation times to zero.
 */
using System.Collections;
using System.Collections.Generic;
using Ink.Runtime;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EvlaLor
{
    /// <summary>
    /// One note: each string in content becomes its own text line, end appends the to-be-continued
    /// label, and icon and sound name an image and an effect, where an empty string means none.
    /// </summary>
    [System.Serializable]
    public class NoteContentText
    {
        public List<string> content = new List<string>();
        public bool end;
        public string icon = string.Empty;
        public string sound = string.Empty;
    }

    [System.Serializable]
    public class Notes
    {
        public List<NoteContentText> notes = new List<NoteContentText>();
    }

    public class StoryContainerController : MonoBehaviour
    {
        [SerializeField]
        private NoteView notePrefab;
        [SerializeField]
        private NoteIconView noteIconViewPrefab;
        [SerializeField]
        private ChoiceView buttonPrefab;
        [SerializeField]
        private ScrollView scrollView;
        [SerializeField]
        private Text textPrefab;
        [SerializeField]
        private GameObject textContainerPrefab;
        [SerializeField]
        private TextMeshProUGUI textPrefabTMP;
        [SerializeField]
        private RectTransform choiceGroupContainer;
        [SerializeField]
        private GameObject lockPrefab;
        [SerializeField]
        private GameObject toBeContinuedPrefab;

        /// <summary>
        /// Read by RenderNotes, so it must be set before that coroutine runs.
        /// </summary>
        Notes storyNotes;
        /// <summary>
        /// While true, the note, list and scroll animations in RenderNotes take zero time;
        /// ScrollToBottomIfTextIsSeen clears it.
        /// </summary>
        bool _isTextAlreadySeen = false;
        
        /// <summary>
        /// False while RenderNotes is running; RenderChoices waits for it before fading buttons in.
        /// </summary>
        public bool isNotesAnimationCompleted = true;

        public Notes StoryNotes {
            get
            {
                return storyNotes;
            }
            set {
                storyNotes = value;
            }
        }

        public bool IsTextAlreadySeen
        {
            get
            {
                return _isTextAlreadySeen;
            }

            set
            {
                _isTextAlreadySeen = value;
            }
        }

        public void ResetContent()
        {
            DestroyNotes();
            scrollView.ResetContent();
        }

        public void DestroyNotes()
        {
            int childrenCount = gameObject.transform.childCount;
            for (int i = childrenCount - 1; i >= 0; i--)
            {
                // Destroy only takes effect at the end of the frame, so the tag is changed first
                // to keep FindGameObjectsWithTag("Notes") from still finding these objects during
                // the same frame.
                gameObject.transform.GetChild(i).tag = "NotesDestroyed";
                Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }

        public IEnumerator RenderNotes()
        {
            isNotesAnimationCompleted = false;
            int counter = 0;

            foreach (var noteContent in storyNotes.notes)
            {
                // counter reaches storyNotes.notes.Count only on the last note, which is the only
                // one that can get the continue prompt.
                counter++;
                bool hasIcon = false;

                if (!noteContent.icon.Equals(string.Empty))
                    hasIcon = true;

                NoteView note = Instantiate(notePrefab);               

                if (hasIcon)
                {
                    var noteIconView = Instantiate(noteIconViewPrefab);
                    noteIconView.SetImage(noteContent.icon);
                    noteIconView.transform.SetParent(note.transform, false);
                }

                var textContainer = Instantiate(textContainerPrefab);
                textContainer.transform.SetParent(note.transform, false);

                foreach (var strContent in noteContent.content)
                {
                    TextMeshProUGUI noteText = Instantiate(textPrefabTMP);
                    string textIndent;

                    // tabs are removed if we have an icon
                    if (hasIcon)
                    {
                        // In Murk mode the alignment goes to the layout groups of the container
                        // and the note instead of the text, and the container's LayoutElement is
                        // turned off.
                        if (!Main.Instance.IsMurk)
                        {
                            noteText.alignment = TextAlignmentOptions.MidlineLeft;
                        }
                        else
                        {
                            textContainer.GetComponent<VerticalLayoutGroup>().childAlignment = TextAnchor.MiddleLeft;

                            textContainer.GetComponent<LayoutElement>().enabled = false;

                            note.GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleLeft;
                            note.GetComponent<HorizontalLayoutGroup>().padding = new RectOffset(240, 70, 65, 65);
                        }

                        textIndent = string.Empty;
                    }
                    else
                    {
                        textIndent = "\t";
                    }

                    noteText.text = textIndent + strContent;
                    // The line-height tag goes in front of the indent, so "\tHello" becomes the
                    // tag followed by "\tHello", with the percentage from FontHelper.NORMAL_LH.
                    noteText.text = "<line-height="+FontHelper.NORMAL_LH+"%>" + noteText.text;
                    FontHelper.AdjustTMPFontSize(noteText);
                    FontHelper.AdjustTMPLineHeightPercentage(noteText);
                    FontHelper.AdjustTMPFontStyle(noteText, FontHelper.FONT_TMP_CRIMSON_REGULAR);
                    // Spacing is set as each line is added, so the container keeps the value from
                    // its last line.
                    textContainer.GetComponent<VerticalLayoutGroup>().spacing = FontHelper.FontSpacingToWorldUnits(noteText);

                    noteText.transform.SetParent(textContainer.transform, false);

                    // Icon notes whose maxVisibleLines is above 1 get a fixed preferred width of
                    // 837 for their text container.
                    if (hasIcon && noteText.maxVisibleLines > 1)
                    {
                        textContainer.GetComponent<LayoutElement>().preferredWidth = 837;
                    }
                }

                // After the content loop, so a note gets one label below all its content strings.
                if (noteContent.end)
                {
                    var newLabel = Instantiate(toBeContinuedPrefab);
                    newLabel.transform.SetParent(textContainer.transform, false);
                }

                // Outside the last note this loop does nothing; on the last note the break ends it
                // after the first current choice, so only that choice is tested for the "Continue"
                // text.
                for (var i = 0; i < StoryController.Instance.cs.Story.currentChoices.Count; i++)
                {
                    if (counter == storyNotes.notes.Count)
                    {
                        Choice choice = StoryController.Instance.cs.Story.currentChoices[i];

                        if (choice.text.Equals("Continue.") || choice.text.Equals("Continue"))
                        {
                            TextMeshProUGUI continueText = Instantiate(textPrefabTMP);

                            // These two exact strings are matched again in AdjustFontOptions and
                            // OnClickContinue, so a change must be made in all three places.
                            if (SystemInfo.deviceType == DeviceType.Handheld)
                                continueText.text = "Tap to Continue...";
                            else
                                continueText.text = "Click to Continue...";

                            continueText.fontStyle = FontStyles.Italic;
                            continueText.alignment = TextAlignmentOptions.Right;
                            continueText.alignment = TextAlignmentOptions.BottomRight;
                            continueText.transform.SetParent(textContainer.transform, false);
                            continueText.GetComponent<LayoutElement>().preferredWidth = 884;
                            continueText.GetComponent<LayoutElement>().preferredHeight = 32;

                            FontHelper.AdjustTMPFontStyle(continueText, FontHelper.FONT_TMP_CRIMSON_REGULAR);

                            // The listener captures this note and choice; OnClickContinue ignores
                            // the click while any note or scroll tween is still running.
                            note.GetComponent<Button>().onClick.AddListener(delegate
                            {
                                OnClickContinue(note, choice);
                            });

                            note.GetComponent<Button>().interactable = true;
                        }

                        break;
                    }
                }

                //added this var to handle if scroll is required
                float remainingWhiteSpace = scrollView.scrollRect.content.offsetMin.y;

                note.transform.SetParent(gameObject.transform, false);
                // Backgrounds cycle through 1 to 4: a stored 0 or 5 is used as 1, so stored 4
                // gives background 4 and saves 5, and the next note then uses 1 and saves 2.
                int noteIndex = Main.Instance.LocalStorage.noteIndex;

                if (noteIndex == 0
                    || noteIndex == 5)
                    noteIndex = 1;

                note.setNoteBackground(noteIndex);

                noteIndex++;
                Main.Instance.LocalStorage.noteIndex = noteIndex;

                // The forced canvas update makes the rect heights read below include the new
                // note's layout.
                Canvas.ForceUpdateCanvases();

                float choiceContainerHeight = choiceGroupContainer.rect.height;
                float noteHeight =note.rectTransform.rect.height;
                float ChoiceContentOffset = scrollView.ChoiceContentOffset;
                // With ignoreLayout set the layout group stops positioning the note, so it is
                // placed by hand at the larger of content height plus note height and canvas
                // height, negated because y grows upward.
                note.layoutElement.ignoreLayout = true;
                note.rectTransform.anchoredPosition = new Vector2(note.rectTransform.anchoredPosition.x,
                    -Mathf.Max(scrollView.scrollRect.content.rect.height + noteHeight, scrollView.canvasRectTransform.rect.height));

                GameObject[] notesDisplayed = GameObject.FindGameObjectsWithTag("Notes");

                if (notesDisplayed.Length > 1)
                {
                    // Every found note except the last entry is shifted by half the new note's
                    // height minus 32; a 200-unit note gives 68.
                    for (int i = 0; i < notesDisplayed.Length - 1; ++i)
                    {
                        float animationTime = (!_isTextAlreadySeen ? GlobalConstants.TIME_NOTE_ADJUST_POS : 0f);
                        notesDisplayed[i].GetComponent<NoteView>().ChangePosition(noteHeight / 2.0f - 32.0f, animationTime);
                    }

                    // Scrolling happens only when the remaining space less 32 cannot hold the
                    // note, the choices and the offset: with space 300, note 200, choices 100 and
                    // offset 20, 268 < 320 and the scroll target is 100 − 300 + 100 + 20 − 32 =
                    // −112.
                    if (remainingWhiteSpace - 32f < noteHeight + choiceContainerHeight + ChoiceContentOffset)
                    {
                        float scrollTime = (!_isTextAlreadySeen ? GlobalConstants.TIME_LIST_NOTES_ADJUST_POS : 0f);
                        scrollView.ScrollToPosition((noteHeight / 2.0f) - remainingWhiteSpace  + choiceContainerHeight + ChoiceContentOffset -32.0f, scrollTime);
                    }
                }
               
                float easeInCoordinate_Y = 0;

                // The new note eases toward the second-to-last found note's y minus half its
                // height plus 32; with a single note it goes to 0.
                if (notesDisplayed.Length > 1)
                {
                    RectTransform rectTransform = notesDisplayed[notesDisplayed.Length - 2].GetComponent<RectTransform>();
                    easeInCoordinate_Y = rectTransform.anchoredPosition.y - (rectTransform.rect.height / 2.0f) + 32.0f;
                }

                var buttonAnimationTime = (!_isTextAlreadySeen ? GlobalConstants.TIME_NOTE_SCROLL_TO : 0f);
                note.ScrollToPosition(easeInCoordinate_Y, buttonAnimationTime);

                if (!noteContent.sound.Equals(string.Empty))
                {
                    SoundController.Instance.PlaySoundFX(noteContent.sound);
                }

                // The next note waits until the scroll and both note tweens finish, so notes
                // appear strictly one after another.
                while (scrollView.tween.tweening || note.tweenPosition.tweening || note.tween.tweening)
                {
                    yield return null;
                }

                // Layout control is handed back to the group only after the animation ends.
                note.layoutElement.ignoreLayout = false;
                Canvas.ForceUpdateCanvases();
            }

            isNotesAnimationCompleted = true;
        }

        /// <summary>
        /// Reapplies font settings to every note's text, the choice buttons and StoryController's
        /// UI; continue prompts get the font style but keep their own size and line height.
        /// </summary>
        public void AdjustFontOptions()
        {
            GameObject[] notesDisplayed = GameObject.FindGameObjectsWithTag("Notes");
            for (int j = 0; j < notesDisplayed.Length; j++)
            {
                var count = notesDisplayed[j].transform.childCount;
                // Each direct child of a note is searched for text, and its VerticalLayoutGroup
                // spacing ends up set from its last text element.
                for (int i = 0; i < count; ++i)
                {
                    GameObject textContainer = notesDisplayed[j].transform.GetChild(i).gameObject;
                    TextMeshProUGUI[] textContent = textContainer.GetComponentsInChildren<TextMeshProUGUI>();

                    for (int h = 0; h < textContent.Length; h++)
                    {
                        FontHelper.AdjustTMPFontStyle(textContent[h], FontHelper.FONT_TMP_CRIMSON_REGULAR);
                       
                        if (!textContent[h].text.Equals("Click to Continue...")
                            && !textContent[h].text.Equals("Tap to Continue...")
                            )
                        {
                            FontHelper.AdjustTMPFontSize(textContent[h]);
                            FontHelper.AdjustTMPLineHeightPercentage(textContent[h]);
                        }


                        textContainer.GetComponent<VerticalLayoutGroup>().spacing = FontHelper.FontSpacingToWorldUnits(textContent[h]);
                    }
                }
            }

            int choiceTotal = choiceGroupContainer.transform.childCount;

            for (int i = choiceTotal - 1; i >= 0; i--)
            {
                FontHelper.AdjustFontStyle(choiceGroupContainer.transform.GetChild(i).gameObject.GetComponent<Button>().GetComponentInChildren<Text>(),
                    FontHelper.FONT_ARIAL);
            }

            StoryController.Instance.AdjustUIContainerFont();
            StoryController.Instance.AdjustMapChoicesFont();
        }

        public Button CreateGoToMapButtonView(string text)
        {
            // Made from the ChoiceView prefab's button and placed in the choice container, so
            // DestroyChoices removes it with the others.
            Button button = Instantiate(buttonPrefab.button);
            Text buttonText = button.GetComponentInChildren<Text>();
            buttonText.text = text;
            FontHelper.AdjustFontStyle(buttonText, FontHelper.FONT_ARIAL);
            var layoutGroup = button.GetComponent<HorizontalLayoutGroup>();
            layoutGroup.childForceExpandHeight = false;
            layoutGroup.childForceExpandWidth = false;
            button.transform.SetParent(choiceGroupContainer.transform, false);
            return button;
        }

        public Button CreateChoiceView(Choice storyChoice)
        {
            ChoiceView choiceView = Instantiate(buttonPrefab);
            Text buttonText = choiceView.GetComponentInChildren<Text>();

            var originalChoiceText = storyChoice.text.Trim();
            bool isFirstTimeLocked = false;

            // "<0>" marks a locked choice: it gets a lock icon as its first child and is not
            // interactable. Both "<0>" and "<1>" are stripped from the label, so "<0>Open the
            // door" shows as "Open the door".
            if (originalChoiceText.Contains("<0>"))
            {
                isFirstTimeLocked = true;
                var lockObj = Instantiate(lockPrefab);
                lockObj.transform.SetParent(choiceView.button.transform, false);                
                lockObj.transform.SetAsFirstSibling();
            }

            originalChoiceText = originalChoiceText.Replace("<0>", string.Empty);
            originalChoiceText = originalChoiceText.Replace("<1>", string.Empty);
            buttonText.text = originalChoiceText;

            FontHelper.AdjustFontStyle(buttonText, FontHelper.FONT_ARIAL);
            choiceView.choice = storyChoice;
            choiceView.isInteractable = !isFirstTimeLocked;
            var layoutGroup = choiceView.GetComponent<HorizontalLayoutGroup>();
            layoutGroup.childForceExpandHeight = false;
            layoutGroup.childForceExpandWidth = false;
            choiceView.transform.SetParent(choiceGroupContainer.transform, false);


            return choiceView.button;
        }

        /// <summary>
        /// Calls Clear on every button, waiting one frame after each button still tweening, then
        /// waits 0.4 seconds, destroys the buttons and only then passes the choice to
        /// StoryController.MakeChoice.
        /// </summary>
        public IEnumerator ClearChoices(Choice choice)
        {
            Button[] choiceBtns = choiceGroupContainer.GetComponentsInChildren<Button>();
           
            foreach (var choiceBtn in choiceBtns)
            {
                choiceBtn.GetComponent<ChoiceView>().Clear();

                if (choiceBtn.GetComponent<ChoiceView>().alphaTween.tweening
                    || choiceBtn.GetComponent<ChoiceView>().positionTween.tweening)
                {
                    yield return null;
                }
            }

            yield return new WaitForSeconds(0.4f);

            StopCoroutine(RenderChoices());
            DestroyChoices();
            
            StoryController.Instance.MakeChoice(choice);
        }

        /// <summary>
        /// True while any choice button's alpha or position tween is running.
        /// </summary>
        public bool IsChoiceAnimated()
        {
            Button[] choiceBtns = choiceGroupContainer.GetComponentsInChildren<Button>();
            foreach (var choiceBtn in choiceBtns)
            {
                if (choiceBtn.GetComponent<ChoiceView>().alphaTween.tweening
                    || choiceBtn.GetComponent<ChoiceView>().positionTween.tweening)
                {
                    return true;
                }
            }

            return false;
        }

        public void OnClickContinue(NoteView note, Choice choice)
        {
            // The click sound plays even when the click is then ignored because a tween is
            // running.
            SoundController.Instance.PlayButtonSound();

            if (note.GetComponent<NoteView>().tweenPosition.tweening
                || note.GetComponent<NoteView>().tween.tweening
                || scrollView.tween.tweening)
                return;

            // Disabling the note first keeps a second click from starting another ClearChoices.
            note.GetComponent<Button>().interactable = false;
            TextMeshProUGUI[] text = note.GetComponentsInChildren<TextMeshProUGUI>();

            for (int i = 0; i < text.Length; i++)
            {
                if (text[i].text.Equals("Click to Continue...")
                    || text[i].text.Equals("Tap to Continue..."))
                {
                    // The prompt text is replaced by a single space, leaving its element in place.
                    text[i].text = " ";
                }
            }

            StartCoroutine(ClearChoices(choice));
        }

        public void DestroyChoices()
        {
            // Children are destroyed at the end of the frame, so they remain in the container
            // until then.
            int choiceTotal = choiceGroupContainer.transform.childCount;

            for (int i = choiceTotal - 1; i >= 0; i--)
            {
                Destroy(choiceGroupContainer.transform.GetChild(i).gameObject);
            }
        }

        public IEnumerator RenderChoices()
        {
            // Waits 0.1 seconds, then until RenderNotes has finished every note.
            yield return new WaitForSeconds(0.1f);
            
            while(!isNotesAnimationCompleted)
            { 
                yield return null;
            }

            Canvas.ForceUpdateCanvases();

            Button[] choices = choiceGroupContainer.GetComponentsInChildren<Button>();

            // Buttons fade in one after another, each FadeIn finishing before the next starts; the
            // first hidden button ends the coroutine, leaving it and all later buttons unfaded.
            foreach (var choice in choices)
            {

            
                if(choice.GetComponent<ChoiceView>().isHidden)
                {
                    yield break;
                }

                yield return StartCoroutine(choice.GetComponent<ChoiceView>().FadeIn(0.5f));
            }
        }

        public void ScrollToBottomIfTextIsSeen() 
        {
            // One-shot: the flag is cleared here so the next RenderNotes animates normally; the
            // instant scroll happens only when the content is larger than the area.
            if(_isTextAlreadySeen)
            {
                if (scrollView.ContentLargerThanArea)
                {
                   scrollView.InstaScrollToBottom();
                }

                _isTextAlreadySeen = false;
            }

        }

        public void ScrollToBottom(float time)
        {
            scrollView.ScrollToBottom(time);
        }
    }
}
