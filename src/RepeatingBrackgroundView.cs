/*
 * Wraps a background tile: once its local x falls below minus its width, it moves right by twice
 * its width, so with width 800 an x of -801 becomes 799.
 */
using UnityEngine;
using UnityEngine.UI;
public class RepeatingBrackgroundView : MonoBehaviour
{
    /// <summary>
    /// The RectTransform's sizeDelta.x, read once in Start.
    /// </summary>
    private float horizontalLength;
    void Start()
    {
        horizontalLength = transform.GetComponent<RectTransform>().sizeDelta.x;
        Debug.Log(horizontalLength);
    }
    void RepositionBackground()
    {
        Vector2 offset = new Vector2(horizontalLength * 2f, 0);
        
        transform.GetComponent<RectTransform>().localPosition = (Vector2)transform.GetComponent<RectTransform>().localPosition + offset;
    }
    void Update()
    {
        Debug.Log(transform.GetComponent<RectTransform>().position.x);
        Debug.Log(transform.GetComponent<RectTransform>().localPosition.x);
        if (transform.GetComponent<RectTransform>().localPosition.x < -horizontalLength)
        {
            RepositionBackground();
        }
    }
}
