/*
 * Every frame, also in edit mode, sets the sorting order to the negated Y position truncated to an
 * integer, so y = 3.7 gives -3.
 */
using UnityEngine;

namespace EvlaLor
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Renderer))]
    public class DepthSortByZ : MonoBehaviour
    {
        const int IsometricRangePerYUnit = 1;

        void Update()
        {
            Renderer myRenderer = GetComponent<Renderer>();
            myRenderer.sortingOrder = -(int)(transform.position.y * IsometricRangePerYUnit);
        }
    }
}
