/*
 * Builds two stories from the same ink JSON, loads the stored save state into one, and compares
 * their "version" variables at startup.
 */
using System;
using Ink.Runtime;
using UnityEngine;

namespace EvlaLor
{
    public class VersionControl : MonoBehaviour
    {

        private string inkVersion;
        private string savedInkVersion;
        private Story _story;
        private Story _savedStory;

        [SerializeField] private TextAsset inkJSONAsset;

        /// <summary>
        /// Starts true and only Start can clear it, so anything reading it before Start runs sees
        /// true.
        /// </summary>
        public bool isValid = true;

        // Start is called before the first frame update
        void Start()
        {
            try
            {
                _story = new Story(inkJSONAsset.text);
                // A separate story takes the saved state, so _story keeps the asset's own version
                // value for comparison.
                _savedStory = new Story(inkJSONAsset.text);
                _savedStory.state.LoadJson(MonoSingleton<Main>.Instance.LocalStorage.storyState);
                inkVersion = _story.variablesState["version"].ToString();
                savedInkVersion = _savedStory.variablesState["version"].ToString();
                if (!inkVersion.Equals(savedInkVersion))
                {
                    isValid = false;
                }
            }
            catch (Exception)
            {
                Debug.LogError("Corrupted save file!");
                // Any exception in the block, such as unreadable save JSON, marks the save as
                // invalid.
                isValid = false;
            }
        }
    }
}
