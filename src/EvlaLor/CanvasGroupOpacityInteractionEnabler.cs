/*
 * Each frame, ties a CanvasGroup's raycast blocking and interactability to its alpha, turning each
 * on only while alpha is strictly above alphaThreshold; clearing either public bool leaves that
 * property unmanaged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    [RequireComponent(typeof(CanvasGroup))]
    class CanvasGroupOpacityInteractionEnabler : MonoBehaviour
    {
        private CanvasGroup canvasGroup;
        public bool blocksRaycasts = true;
        public bool interactable = true;
        public float alphaThreshold;

        private void OnEnable()
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        void Update()
        {
            if (blocksRaycasts)
                canvasGroup.blocksRaycasts = canvasGroup.alpha > alphaThreshold;

            if (interactable)
                canvasGroup.interactable = canvasGroup.alpha > alphaThreshold;
        }
    }
}
