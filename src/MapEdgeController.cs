/*
 * Describes one map edge as a quadratic Bézier curve: its ends are two vertex objects and its
 * control point is the edge object's own position. Movers sample points on the curve by t, and the
 * curve length is approximated by summing 30 straight segments. An editor helper can attach the
 * two nearest vertices, and gizmos draw the curve in the scene view.
 */
using UnityEngine;

public class MapEdgeController : MonoBehaviour
{
    public int edgeID;
    public GameObject startVertex;
    public GameObject endVertex;
    public float travelDuration = 0.8f;

    public Vector3 GetPointOnCurve(float t)
    {
        Vector3 startPos = startVertex.transform.position;
        Vector3 middlePos = this.transform.position;
        Vector3 endPos = endVertex.transform.position;

        // The nested lerps give t=0 at the start, t=1 at the end, and at t=0.5 the point
        // 0.25·start + 0.5·middle + 0.25·end, so the curve bends toward the middle but does not
        // touch it.
        return Vector3.Lerp(Vector3.Lerp(startPos, middlePos, t), Vector3.Lerp(middlePos, endPos, t), t); ///quadratic
    }

    public float GetDistance()
    {
        float distance = 0;
        // Thirty chords slightly underestimate a curved arc; for a straight edge the sum is exact.
        int detail = 30;

        Vector3 lastPos = GetPointOnCurve(0);

        for (int i = 1; i <= detail; i++)
        {

            Vector3 pos = GetPointOnCurve((float)i / detail);

            distance += Vector3.Distance(pos, lastPos);

            lastPos = pos;
        }

        return distance;
    }

    // you may not need to use this when creating maps
    public void ConnectClosestVertices()
    {
        // Keeps the two smallest squared distances in a single pass; squared values sort in the
        // same order as distances.
        float leastDistanceSqrd = Mathf.Infinity;
        float secondLeastDistanceSqrd = Mathf.Infinity;
        GameObject startVert = null;
        GameObject endVert = null;

        GameObject map = GameObject.FindGameObjectWithTag("map-master");
        MapVertexController[] myVertices = map.GetComponentsInChildren<MapVertexController>();

        foreach (MapVertexController v in myVertices)
        {
            float distanceSqrd = (v.transform.position - transform.position).sqrMagnitude;
            if (distanceSqrd < leastDistanceSqrd)
            {
                // A new closest vertex demotes the old closest to second place. For example,
                // distances 5, 3, 4 leave start at the 3 vertex and end at the 4 vertex.
                endVert = startVert;
                secondLeastDistanceSqrd = leastDistanceSqrd;
                startVert = v.gameObject;
                leastDistanceSqrd = distanceSqrd;
            }
            else if (distanceSqrd < secondLeastDistanceSqrd)
            {
                endVert = v.gameObject;
                secondLeastDistanceSqrd = distanceSqrd;
            }
        }

        // With fewer than two vertices under the map, endVertex is left null and the gizmos stop
        // drawing this edge.
        startVertex = startVert;
        endVertex = endVert;
    }

    void OnDrawGizmos()
    {
        // An edge missing either vertex draws nothing, which also keeps GetPointOnCurve from
        // reading a null vertex.
        if (startVertex == null || endVertex == null) return;

        Gizmos.color = Color.gray;
        Gizmos.DrawLine(transform.position, startVertex.transform.position);
        Gizmos.DrawLine(transform.position, endVertex.transform.position);

        int detail = 30;

        Vector3 lastPos = GetPointOnCurve(0);

        for (int i = 1; i <= detail; i++)
        {
            Vector3 pos = GetPointOnCurve((float)i / detail);

            Gizmos.color = Color.white;
            Gizmos.DrawLine(lastPos, pos);

            lastPos = pos;
        }
    }


    /// <summary>
    /// Draws the same curve as OnDrawGizmos, in yellow, while the edge is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (startVertex == null || endVertex == null) return;

        Gizmos.color = Color.grey;
        Gizmos.DrawLine(transform.position, startVertex.transform.position);
        Gizmos.DrawLine(transform.position, endVertex.transform.position);

        int detail = 30;

        Vector3 lastPos = GetPointOnCurve(0);

        for (int i = 1; i <= detail; i++)
        {
            Vector3 pos = GetPointOnCurve((float)i / detail);

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(lastPos, pos);

            lastPos = pos;
        }
    }
}
