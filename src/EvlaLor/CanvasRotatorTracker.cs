using UnityEngine;

namespace EvlaLor
{
  [ExecuteInEditMode] 
  [RequireComponent(typeof(RectTransform))]
  public class CanvasRotatorTracker : MonoBehaviour
  {
    RectTransform canvasRectTransform;
    RectTransform playerRectTransform;
    
    /// <summary>
    /// Both references come from the same lookup, which also searches this object itself, so each
    /// is this object's own RectTransform.
    /// </summary>
    private void Start() {
      canvasRectTransform = GetComponentInParent<RectTransform>();
      playerRectTransform = GetComponentInParent<RectTransform>();
    }

    private void Update() {
            // Takes only the quaternion components (x, y, z) and uses them as Euler angles in
            // degrees, not the transform's real angles.
            canvasRectTransform.eulerAngles = new Vector3(
                canvasRectTransform.rotation.x, 
                playerRectTransform.rotation.y,
                canvasRectTransform.rotation.z);
        
    }
  }

}
