/*
 * Exposes the object's RectTransform and LayoutElement; the cast throws if the transform is not a
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
namespace EvlaLor{
  public class EmptyView : MonoBehaviour {
    public RectTransform rectTransform{
      get{
        return (RectTransform)transform;
      }
    }

    public LayoutElement layoutElement{
      get{
        return GetComponent<LayoutElement>();
      }
    }
  } 
}
