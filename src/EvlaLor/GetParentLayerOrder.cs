/*
 * Every frame, also in edit mode, copies the sorting order of the nearest Renderer on the parent
 * or one of its ancestors onto this object's renderer.
 */
using UnityEngine;

namespace EvlaLor
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Renderer))]
    public class GetParentLayerOrder : MonoBehaviour
    {
        void Update()
        {
            Renderer myRenderer = GetComponent<Renderer>();
            Renderer parentRenderer = transform.parent.GetComponentInParent<Renderer>();

            myRenderer.sortingOrder = parentRenderer.sortingOrder;
        }
    }
}
