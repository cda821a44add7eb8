/*
 * Finds the path with the fewest edges by breadth-first search and ignores the edge weights. The
 * predecessor map doubles as the visited set, and the path is rebuilt from the destination back to
 * the origin.
 */
using System.Collections.Generic;

class BreadthFirstSearch : IPathfinding
{
	public override List<T> FindPath<T>(Dictionary<T, Dictionary<T, int>> edges, T originNode, T destinationNode)
	{
		Queue<T> nodesToExpand = new Queue<T>();
		nodesToExpand.Enqueue(originNode);

		Dictionary<T, T> exploredNodes = new Dictionary<T, T>();
		exploredNodes.Add(originNode, default(T));

		while (nodesToExpand.Count != 0)
		{
			T currentNode = nodesToExpand.Dequeue();

			if (currentNode.Equals(destinationNode))
			{
				break;
			}

			List<T> neighbours = GetNeigbours(edges, currentNode);

			foreach(T n in neighbours)
			{
				// A node is marked explored when it is enqueued rather than when it is dequeued.
				// This keeps it from being queued twice and fixes its predecessor as the first
				// node to reach it.
				if (!exploredNodes.ContainsKey(n))
				{
					exploredNodes.Add(n, currentNode);
					nodesToExpand.Enqueue(n);
				}	
			}
		}

		List<T> path = new List<T>();

		if (!exploredNodes.ContainsKey(destinationNode))
		{
			return path;
		}

		path.Add(destinationNode);
		T node = destinationNode;
		while (!node.Equals(originNode))
		{
			node = exploredNodes[node];
			path.Add(node);
		}

		return path;
	}
}
