/*
 * Plays the logo's Splash animation while the MainMenu scene loads in the background, holding the
 * loaded scene back from activating until the animation stops playing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EvlaLor
{
    public class SplashScreenController : MonoBehaviour
    {
        public Animation logoAnimation;

        void Start()
        {
            Splash();
        }

        IEnumerator LoadNewScene()
        {
            AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu");
            async.allowSceneActivation = false;

            while (logoAnimation.isPlaying)
                yield return null;

            async.allowSceneActivation = true;
        }

        public void Splash()
        {
            logoAnimation.Play("Splash");
            StartCoroutine(LoadNewScene());
        }
    }
}
