/*
 * Starts a 2D camera cinematic. BeginCinematic remembers the player's position, moves the player
 * to the serialized target, and hides the world flags and UI. It then turns off
 * zoom-to-input-center on ProCamera2D's pan-and-zoom and plays the ProCamera2DCinematics
 * component.
 */
using UnityEngine;

namespace EvlaLor
{
    public class CinematicCamera : Com.LuisPedroFonseca.ProCamera2D.BasePC2D
    {
        public Transform player;
        public GameObject worldFlags;
        public GameObject ui;
        private bool isCinematicPlaying;

        private Vector3 currentPlayerPosition;
        [SerializeField] private Vector3 targetPlayerPosition;
        private Vector3 targetCameraPosition;

        private float cameraSize = 5.28f;

        public void BeginCinematic()
        {
            currentPlayerPosition = player.position;
            player.position = targetPlayerPosition;
            worldFlags.SetActive(false);
            ui.SetActive(false);
            Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>().ZoomToInputCenter = false;
            isCinematicPlaying = true;
            Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DCinematics>().Play();
        }

        public void OnCinematicFinished()
        {
        }
    }
}
