/*
 * Drives a ProCamera2D camera over a tabletop map in two modes: following targets with
 * zoom-to-fit, or free pan-and-zoom. A click or scroll that is not over UI switches to
 * pan-and-zoom, which drops all camera targets. CenterMapOnCharacter and CenterPlayer switch back
 * by targeting Player again and re-enabling zoom-to-fit. Choice objects can be added as extra
 * targets so the view frames them together with the player, and in Murk mode a shake event from
 * the character sheet shakes the camera.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace EvlaLor
{
    public class TableTopCamera : BasePC2D
    {
        #region Public

        public Transform Player;

        #endregion

        #region Private

        /// <summary>
        /// Set by a click or scroll outside UI and cleared only by the two centering methods; while
        /// it is true, PanAndZoom runs every frame.
        /// </summary>
        private bool isPanningOrZooming;

        #endregion

        #region Monobehaviour Methods

        void Start()
        {
            ProCamera2D.Instance.AddCameraTarget(Player);
            // The cast expects the character sheet controller to be the Murk subclass whenever
            // IsMurk is set.
            if (Main.Instance.IsMurk) (CharacterSheetController.Instance as MurkCharacterSheetController).OnShakeEvent += ShakeCamera;
        }

        void Update()
        {
            if (!Main.Instance.IsPointerOverUIObject())
            {
                if ((Input.GetMouseButtonDown(0) || Input.GetAxis("Mouse ScrollWheel") != 0))
                {
                    isPanningOrZooming = true;
                }
            }

            if (isPanningOrZooming)
            {
                PanAndZoom();
            }
        }

        #endregion

        #region TBTC Methods

        /// <summary>
        /// After the first call only the checks run, since the targets are removed and the
        /// pan-and-zoom component is set up only while it is still disabled.
        /// </summary>
        private void PanAndZoom()
        {
            if (ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled)
            {
                ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled = false;
            }

            if (!ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled)
            {
                ProCamera2D.Instance.RemoveAllCameraTargets();
                ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled = true;
                ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled = false;
                ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled = true;
                ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().MouseZoomSpeed = 50f;
            }
        }

        /// <summary>
        /// Unlike CenterPlayer, this resets follow smoothness to 0.15 on both axes; both methods
        /// end with Player as the only target and zoom-to-fit on with a maximum zoom-in of 2.
        /// </summary>
        public void CenterMapOnCharacter()
        {
            if (ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled)
            {
                ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled = false;
            }

            if (ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled)
            {
                ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled = false;
            }

            isPanningOrZooming = false;
            ProCamera2D.Instance.RemoveAllCameraTargets();
            ProCamera2D.Instance.HorizontalFollowSmoothness = .15f;
            ProCamera2D.Instance.VerticalFollowSmoothness = .15f;
            ProCamera2D.Instance.AddCameraTarget(Player);
            ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled = true;
            ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().MaxZoomInAmount = 2;
            ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().DisableWhenOneTarget = false;
        }

        public void CenterPlayer()
        {
            // Calls Zoom(2, 1) before switching modes, which CenterMapOnCharacter does not.
            ProCamera2D.Instance.Zoom(2f, 1);
            if (ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled)
            {
                ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled = false;
            }

            if (ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled)
            {
                ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled = false;
            }

            isPanningOrZooming = false;
            ProCamera2D.Instance.RemoveAllCameraTargets();
            ProCamera2D.Instance.AddCameraTarget(Player);
            ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled = true;
            ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().MaxZoomInAmount = 2;
            ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().DisableWhenOneTarget = false;
        }

        public void AddChoiceTargetsToMapAndZoomToFit(GameObject[] targets)
        {
            // Centering first leaves Player as the only target before the choices are added.
            CenterMapOnCharacter();
            for (int i = 0; i < targets.Length; i++)
            {
                // Each target needs a CanvasGroup, and only those at alpha exactly 1 are added, so
                // faded or hidden choices stay out of the framing.
                if (targets[i].GetComponent<CanvasGroup>().alpha == 1)
                {
                    ProCamera2D.Instance.AddCameraTarget(targets[i].transform);
                }
            }

            ProCamera2D.Instance.GetComponent<ProCamera2DZoomToFitTargets>().enabled = true;
        }

        /// <summary>
        /// Subscribed in Start only in Murk mode; triggers the shake named Earthquake and plays the
        /// RockFall sound together.
        /// </summary>
        public void ShakeCamera()
        {
            ProCamera2D.Instance.GetComponent<ProCamera2DShake>().Shake("Earthquake");
            SoundController.Instance.PlaySoundFX("RockFall");
        }
        #endregion
    }
}
