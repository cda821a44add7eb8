/*
 * Runs a riddle panel with an input field; the guess button hands the typed text to the
 * RiddleController on the StoryController instance, then fades the panel out. Visibility is kept
 * twice: in the CanvasGroup alpha, animated by a FloatTween, and in isVisible. Show, Hide, FadeIn
 * and FadeOut set isVisible at once, not when a fade ends. A Vector2Tween slides the panel 200
 * units horizontally. Update steps both tweens each frame after Awake has connected them and
 * hidden the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Ink.Runtime;
using TMPro;

namespace EvlaLor
{
    [RequireComponent(typeof(CanvasGroup))]

    public class RiddleView : MonoBehaviour
    {
        public bool isVisible;
        public InputField input;
        public Choice correctChoice;
        public Choice wrongChoice;
        public FloatTween alphaTween = new FloatTween();
        public Vector2Tween positionTween = new Vector2Tween();

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public CanvasGroup canvasGroup { get { return gameObject.GetComponent<CanvasGroup>(); } } 
    
        void Awake ()
        {
            alphaTween.OnChange += OnChangeAlphaTween;
            positionTween.OnChange += OnChange;
            Hide();
        }

        public void OnClickGuessBtn() {
            // The guess is handed over before the fade starts, so the controller receives the text
            // while the panel is still fully visible.
            StoryController.Instance.gameObject.GetComponent<RiddleController>().onRiddleAnswerClick(input.text);
            FadeOut(); // animate the disappearance of the dialogue choices and re-enable the dialogue box
        }

        void OnEnable ()
        {
            this.transform.SetAsLastSibling();
        }

        public void SetOnTopLayer ()
        {
            this.transform.SetAsLastSibling();
        }

        public void OnCloseButtonClick ()
        {
            FadeOut();
        }

        public void AdjustFont()
        {
            // Change all visible text to the correct font depending on the language
            Transform[] children = gameObject.GetComponentsInChildren<Transform>();
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].gameObject.GetComponent<Text>() != null)
                {
                    // GetComponentInParent also checks the object itself, so any Text on or
                    // beneath a Button gets the bold font and every other Text gets Arial.
                    if (children[i].gameObject.GetComponentInParent<Button>() != null) // Button text gets different font
                    {
                        FontHelper.AdjustFontStyle(children[i].gameObject.GetComponent<Text>(), FontHelper.FONT_CRIMSON_BOLD);
                    }
                    else // Dialogue body text gets different font
                    {
                        FontHelper.AdjustFontStyle(children[i].gameObject.GetComponent<Text>(), FontHelper.FONT_ARIAL);
                    }
                }
                // Checked apart from the Text branch, so any child carrying a TextMeshProUGUI gets
                // the TMP font as well.
                if (children[i].gameObject.GetComponent<TextMeshProUGUI>() != null) {
                    // this is the background question text
                    FontHelper.AdjustTMPFontStyle(children[i].gameObject.GetComponent<TextMeshProUGUI>(), FontHelper.FONT_TMP_LIBERATION_SANS);
                }
            }
        }

        public void Show ()
        {
            canvasGroup.alpha = 1f;
            isVisible = true;
        }

        public void Hide ()
        {
            canvasGroup.alpha = 0f;
            isVisible = false;
        }

        void OnChangeAlphaTween (float currentValue)
        {
            canvasGroup.alpha = currentValue;
        }

        void OnChange (Vector2 currentValue) 
        {
            rectTransform.anchoredPosition = currentValue;
        }


        void Update ()
        {
            alphaTween.Loop();
            positionTween.Loop();
        }

        public void FadeIn (float time = 0.2f)
        {
            // The flag flips before the fade begins, so isVisible reads true while alpha is still
            // rising.
            isVisible = true;
            alphaTween.Tween(canvasGroup.alpha, 1f, time, AnimationCurve.EaseInOut(0,0,1,1));
        }

        public void FadeOut ()
        {
            isVisible = false;
            alphaTween.Tween(canvasGroup.alpha, 0f, 0.2f, AnimationCurve.EaseInOut(0,0,1,1));
        }

        public void SlideRight() {
            var animationTime = 0.5f;
            Vector2 pos = new Vector2(rectTransform.anchoredPosition.x - 200f, rectTransform.anchoredPosition.y);
            // Tweens from 200 units left of the current position back to it, so the panel jumps
            // left and slides right into place; with x at 0 it runs from -200 to 0.
            positionTween.Tween(pos, rectTransform.anchoredPosition, animationTime, AnimationCurve.EaseInOut(0,0,1,1));
        }

        public void SlideLeft() {
            var animationTime = 0.5f;
            Vector2 pos = new Vector2(rectTransform.anchoredPosition.x - 200f, rectTransform.anchoredPosition.y);
            // Slides from the current position to 200 units left, so with x at 0 it ends at -200.
            // Each slide reads the position when called, so a SlideRight after this one finishes
            // runs from -400 to -200.
            positionTween.Tween(rectTransform.anchoredPosition, pos, animationTime, AnimationCurve.EaseInOut(0,0,1,1));
        }
    } //class
} //namespace
