using System.Collections;
using UnityEngine;

namespace EvlaLor
{
    /// <summary>
    /// Covers the screen while a scene loads in the background and fills the loading bar with the
    /// load's progress until the new scene takes over.
    /// </summary>
    public class LoadingScreenController : MonoBehaviour
    {
        public LoadingScreenView loadingScreenView;
        public LoadingBarView loadingBarView;

        /// <summary>
        /// 0 until a load has started, then the load's progress from 0 to 1.
        /// </summary>
        public float Progress { get; private set; }

        /// <summary>
        /// Run as a coroutine; it ends with this object when the loaded scene replaces this one.
        /// </summary>
        public IEnumerator InitLoadingScreen(AsyncOperation operation)
        {
            loadingScreenView.Show();
            loadingBarView.ResetBarFill();
            loadingBarView.Show();
            loadingBarView.pulser.enabled = true;

            while (!operation.isDone)
            {
                Progress = operation.progress;
                loadingBarView.fill.fillAmount = Progress;
                yield return null;
            }

            Progress = 1f;
            loadingBarView.fill.fillAmount = 1f;
        }
    }
}
