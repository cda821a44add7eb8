/*
 * Shows one shared modal dialog through a ModalView: each Choice call overwrites the title and
 * question, removes the previous buttons, builds new ones and fades the view in on the top layer.
 * Listeners run in the order they are added, so a click first starts the fade-out, then runs the
 * caller's action, then plays the click sound. Instance is set in Awake, and ModalView falls back
 * to a scene search in Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace EvlaLor
{
    public class ModalController : MonoBehaviour
    {
        public ModalView ModalView;
        public static ModalController Instance;

        /// <summary>
        /// Each Awake overwrites Instance, so with several controllers the last one to wake is
        /// used.
        /// </summary>
        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            if (!ModalView)
            {
                ModalView = FindObjectOfType<ModalView>();

                if (!ModalView)
                {
                    Debug.LogError("Modal View script missing from the scene!");
                }
            }
        }

        /// <summary>
        /// OK-only dialog: the single button fades the modal out, then runs the caller's action (which
        /// may show another dialog) and plays the click sound.
        /// </summary>
        public void Choice(string title, string question, UnityAction okEvent)
        {
            ModalView.title.text = title;
            ModalView.question.text = question;
            ModalView.DestroyButtons();

            var okButtonView = ModalView.CreateModalButtonView("OK");
            okButtonView.onClick.AddListener(ModalView.FadeOut);
            okButtonView.onClick.AddListener(okEvent);
            okButtonView.onClick.AddListener(delegate {
                SoundController.Instance.PlayButtonSound();
            });

            ModalView.AdjustFont();
            ModalView.FadeIn(0.2f);
            ModalView.SetOnTopLayer();
        }

        /// <summary>
        /// A call with a single action binds to the OK-only overload because it matches without the
        /// optional parameter; this Yes/No version is reached only when noEvent is passed, even as
        /// null, and a null noEvent leaves No with just the fade-out and the sound.
        /// </summary>
        public void Choice(string title, string question, UnityAction yesEvent, UnityAction noEvent = null)
        {
            ModalView.title.text = title;
            ModalView.question.text = question;
            ModalView.DestroyButtons();

            var yesButtonView = ModalView.CreateModalButtonView("Yes");
            yesButtonView.onClick.AddListener(ModalView.FadeOut);
            yesButtonView.onClick.AddListener(yesEvent);
            yesButtonView.onClick.AddListener(delegate {
                SoundController.Instance.PlayButtonSound();
            });
            var noButtonView = ModalView.CreateModalButtonView("No");
            noButtonView.onClick.AddListener(ModalView.FadeOut);

            if (noEvent != null)
            {
                noButtonView.onClick.AddListener(noEvent);
            }

            noButtonView.onClick.AddListener(delegate {
                SoundController.Instance.PlayButtonSound();
            });
            ModalView.AdjustFont();
            ModalView.FadeIn(0.2f);
            ModalView.SetOnTopLayer();
        }
    }
}
