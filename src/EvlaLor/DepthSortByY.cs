/*
 * Every frame, also in edit mode, sets the renderer's sorting order from its Y position, so lower
 * objects draw above higher ones.
 */
using UnityEngine;

namespace EvlaLor
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Renderer))]
    public class DepthSortByY : MonoBehaviour
    {
        const float IsometricRangePerYUnit = 10f;

        void Update()
        {
            Renderer myRenderer = GetComponent<Renderer>();
            // For example, y = 2.35 gives -(int)23.5 = -23.
            myRenderer.sortingOrder = -(int)(transform.position.y * IsometricRangePerYUnit);
        }
    }
}
