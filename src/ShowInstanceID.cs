using UnityEngine;

/// <summary>
/// Exposes the GameObject instance ID in the inspector.
/// </summary>
public class ShowInstanceID : MonoBehaviour
{
    public int id;
    // Start is called before the first frame update
    void Start()
    {
        id = gameObject.GetInstanceID();
    }
}
