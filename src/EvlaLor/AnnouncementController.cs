/*
 * Shows a timed pop-up whenever the character sheet raises an announcement event. Awake creates
 * one view under the story UI canvas, and Start subscribes to the event. Each event picks a title,
 * then restarts a coroutine that shows the view, waits three seconds and fades it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvlaLor
{
    public class AnnouncementController : MonoBehaviour
    {
        public AnnouncementView AnnouncementViewPrefab;

        private AnnouncementView _announcementView;

        /// <summary>
        /// Set in Awake to the most recent instance to wake, so other code can reach the controller
        /// without a lookup.
        /// </summary>
        static public AnnouncementController Instance;

        private void Awake()
        {
            Instance = this;

            if (_announcementView == null)
            {
                _announcementView = Instantiate(AnnouncementViewPrefab);
                // Passing false to SetParent keeps the prefab's local layout instead of its world
                // position, so the view sits inside the canvas as authored; a StoryController must
                // be on the same object.
                _announcementView.transform.SetParent(GetComponent<StoryController>().UICanvas.transform, false);
            }
        }

        private void Start()
        {
            (CharacterSheetController.Instance as MurkCharacterSheetController).OnAnnoucementEvent += CreateAnnouncementView;
        }

        public void CreateAnnouncementView(AnnouncementType type, string body)
        {
            string title = string.Empty;
            switch (type)
            {
                case AnnouncementType.CLUE:
                    title = "New Clue Found!";
                    break;
                // Every type other than CLUE falls through here, so any new announcement type is
                // shown with the item title.
                default:
                    title = "New Item Found!";
                    break;
            }
            StopAllCoroutines();
            StartCoroutine(Announce(title, body));
        }

        /// <summary>
        /// Overlapping announcements share one view; a newer one stops the older one's timer, so it
        /// stays its full three seconds.
        /// </summary>
        public IEnumerator Announce(string title, string body)
        {
            _announcementView.CreateAnnouncementView(title, body);
            _announcementView.FadeIn(0.2f);
            _announcementView.SlideRight();
            _announcementView.SetOnTopLayer();
            yield return new WaitForSeconds(3);
            _announcementView.FadeOut();
        }

    }
}
