using UnityEngine;

namespace EvlaLor
{
  [ExecuteInEditMode] 
  [RequireComponent(typeof(RectTransform))]
  public class CanvasRotatorTracker : MonoBehaviour
  {
    RectTransform canvasRectTransform;
    Transform playerTransform;
    
    /// <summary>
    /// The canvas is this object's own RectTransform; the player is the object it hangs under.
    /// </summary>
    private void Start() {
      canvasRectTransform = GetComponentInParent<RectTransform>();
      playerTransform = transform.parent;
    }

    private void Update() {
            // The canvas keeps its own x and z angles and takes the player's yaw.
            canvasRectTransform.eulerAngles = new Vector3(
                canvasRectTransform.eulerAngles.x, 
                playerTransform.eulerAngles.y,
                canvasRectTransform.eulerAngles.z);
        
    }
  }

}
