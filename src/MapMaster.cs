using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvlaLor;

public class MapMaster : MonoBehaviour
{
    /// <summary>
    /// Level is recorded for each visited vertex but the path is rebuilt from parent links only.
    /// </summary>
    private struct BFSVertex
    {
        public int id, edge, level;
        public BFSVertex(int id, int edge, int level)
        {
            this.id = id;
            this.edge = edge;
            this.level = level;
        }

    };

    public struct PathData
    {
        public int vertex, edge;
        public PathData(int vertex, int edge)
        {
            this.vertex = vertex;
            this.edge = edge;
        }
    };

    private class OutboundEdges
    {
        public List<int> vertex;
        public List<int> edge;
        public OutboundEdges()
        {
            vertex = new List<int>();
            edge = new List<int>();
        }
    };


    Dictionary<int, OutboundEdges> graph = new Dictionary<int, OutboundEdges>();
    public Dictionary<int, GameObject> edgeDict = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> vertexDict = new Dictionary<int, GameObject>();
    public Dictionary<string, int> vertexNameDict = new Dictionary<string, int>();

    // **** #### **** public methods ******** ####

    // Use this if you have a vertex ID in hand.
    public GameObject GetVertexObject(int id)
    {
        return vertexDict[id];
    }

    // Use this if you have an edge ID in hand.
    public GameObject GetEdgeObject(int id)
    {
        return edgeDict[id];
    }

    // Use this when you're connecting the dots regularly
    public int GetVertexIDByName(string name)
    {
        if (vertexNameDict.ContainsKey(name))
        {
            return vertexNameDict[name];
        }
        Debug.LogWarning("Vertex name doesn't exist");
        return 0;
    }

    // This returns an order of ops necessary to get to the destination
    // It's a stack though, so read it backwards. 
    // Just pop the last instruction off and push it onto the instruction queue.
    public Stack<PathData> GetGraphPath(int startVertex, int endVertex)
    {
        Dictionary<int, bool> visited = new Dictionary<int, bool>();
        Dictionary<int, PathData> parentLinks = new Dictionary<int, PathData>();
        Queue<BFSVertex> theQueue = new Queue<BFSVertex>();
        theQueue.Enqueue(new BFSVertex(startVertex, 0, 0));
        // The start is marked visited so it never gets a parent entry, which stops the walk back
        // from the end.
        visited.Add(startVertex, true);

        // this is a breadth-first-search path-finder
        while (theQueue.Count > 0)
        {
            BFSVertex vert = theQueue.Dequeue();
            if (!graph.ContainsKey(vert.id)) continue;
            OutboundEdges edges = graph[vert.id];

            for (int i = 0; i < edges.vertex.Count; i++)
            {
                if (visited.ContainsKey(edges.vertex[i])) continue;
                visited.Add(edges.vertex[i], true);
                theQueue.Enqueue(new BFSVertex(edges.vertex[i], edges.edge[i], vert.level + 1));
                // parentLinks maps each reached vertex to its parent vertex and the edge used
                // to reach it.
                parentLinks.Add(edges.vertex[i], new PathData(vert.id, edges.edge[i]));
            }
        }

        // Now repackage the found path so that we can read it in the correct order.
        // It's a stack, so all we need to do is push the correct data on so we can pop it off in the correct order.
        Stack<PathData> forwardOrderStack = new Stack<PathData>();

        // The end is unreachable, or equal to the start, so an empty path is returned.
        if (!parentLinks.ContainsKey(endVertex))
        {
            return forwardOrderStack;
        }

        int ptr = endVertex;
        while (ptr != startVertex)
        {
            // Walking back from the end pushes the last edge first, so popping gives start-to-end
            // order.
            forwardOrderStack.Push(new PathData(ptr, parentLinks[ptr].edge));
            ptr = parentLinks[ptr].vertex;
        }

        return forwardOrderStack;
    }

    // Takes all the vertex children of the map and all tagged edges and organizes them
    public void InitGraph()
    {
        GameObject[] edges = GameObject.FindGameObjectsWithTag("map-edge");
        MapVertexController[] vertexes = gameObject.GetComponentsInChildren<MapVertexController>();

        // Map the edges and add them to your edge dictionary.
        int counter = 1;
        foreach (GameObject e in edges)
        {
            MapEdgeController edgeController = e.GetComponent<MapEdgeController>();
            edgeController.edgeID = counter;
            edgeDict.Add(counter, e);
            counter++;
        }

        // Hook up vertices now. Add them to your vertex dictionary. 
        counter = 1;
        foreach (MapVertexController v in vertexes)
        {
            MapVertexController vertexController = v.GetComponent<MapVertexController>();

            vertexController.vertexID = counter;
            vertexDict.Add(counter, v.gameObject);

            if (v.GetComponent<MapChoiceView>() != null)
            {
                // that's just the pathToKnot, which we're using as the vertex name
                vertexController.vertexName = v.GetComponent<MapChoiceView>().pathToKnot;
            }

            string name = vertexController.vertexName;
            if (name != string.Empty)
            {
                // Dictionary.Add throws if two vertices share a name.
                vertexNameDict.Add(name, counter);
            }
            counter++;
        }

        // Now we're going to add all this data to the graph structure which will contain bidirectional knowledge about
        // edges and vertexes without actually referencing the Unity components.
        foreach (GameObject e in edges)
        {
            MapEdgeController edgeController = e.GetComponent<MapEdgeController>();

            // maps vertex A and vertex B to our graph
            if (edgeController.startVertex == null || edgeController.endVertex == null)
            {
                continue; // unity keeps a persistent edge GO reference around if you delete a vert
            }

            int v1 = edgeController.startVertex.GetComponent<MapVertexController>().vertexID;
            int v2 = edgeController.endVertex.GetComponent<MapVertexController>().vertexID;
            int edgeID = edgeController.edgeID;

            if (!graph.ContainsKey(v1))
            {
                graph.Add(v1, new OutboundEdges());
            }
            OutboundEdges tempStartEdges = graph[v1];
            tempStartEdges.vertex.Add(v2);
            tempStartEdges.edge.Add(edgeID);


            if (!graph.ContainsKey(v2))
            {
                graph.Add(v2, new OutboundEdges());
            }
            OutboundEdges tempEndEdges = graph[v2];
            tempEndEdges.vertex.Add(v1);
            tempEndEdges.edge.Add(edgeID);
        }
    }

    void OnDestroy()
    {
    }
}
