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

        private float _progress;

        /// <summary>
        /// 0 until a load has started, then the load's progress from 0 to 1.
        /// </summary>
        public float Progress
        {
            get { return _progress; }
        }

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
                _progress = operation.progress;
                loadingBarView.fill.fillAmount = _progress;
                yield return null;
            }

            _progress = 1f;
            loadingBarView.fill.fillAmount = 1f;
        }
    }
}
