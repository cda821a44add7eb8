/*
 * Stores a story knot ID and hands it to the story controller when loaded.
 */
using UnityEngine;

namespace EvlaLor
{
    public class CheckpointToggle : MonoBehaviour
    {
        /// <summary>
        /// Set by the dialogue view when the toggle is built, from the checkpoint's story knot.
        /// </summary>
        public string knotID;

        public void LoadCheckPoint(){
            StoryController.Instance.OnClickChoiceViewCheckpointChoice(knotID);
        }
    }
}
