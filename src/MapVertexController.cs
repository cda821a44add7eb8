/*
 * Holds a vertex's graph ID and optional lookup name.
 */
using UnityEngine;

public class MapVertexController : MonoBehaviour
{
    public int vertexID;
    public string vertexName = string.Empty;
}
