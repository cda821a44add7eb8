/*
 * Finds a path between two nodes of a weighted graph with A* search. Nodes are taken from a
 * priority queue in order of cost so far plus the Heuristic estimate to the destination. Each node
 * whose cost improves records the node it was reached from, and the path is rebuilt by walking
 * those links back from the destination.
 */
using System.Collections.Generic;

class AStarPathfinding : IPathfinding
{
	public override List<T> FindPath<T>(Dictionary<T, Dictionary<T, int>> edges, T originNode, T destinationNode)
	{
		IPriorityQueue<T> nodesToExpand = new HeapPriorityQueue<T>();

		nodesToExpand.Enqueue(originNode, 0);

		Dictionary<T, T> exploredNodes = new Dictionary<T, T>();
		// The origin maps to default(T) because it has no predecessor, and the walk back stops at
		// the origin before reading that entry.
		exploredNodes.Add(originNode, default(T));

		Dictionary<T, int> gCosts = new Dictionary<T, int>();
		gCosts.Add(originNode, 0);


		while (nodesToExpand.Count != 0)
		{
			T currentNode = nodesToExpand.Dequeue();

			if (currentNode.Equals(destinationNode))
			{
				break;
			}

			List<T> neighbours = GetNeigbours(edges, currentNode);

			foreach (T n in neighbours)
			{
				int newGCost = gCosts[currentNode] + edges[currentNode][n];

				// A neighbour is updated only when first seen or when the new cost is strictly
				// lower. For example, a stored cost of 7 is replaced by 5, but a stored 5 is not
				// replaced by another 5.
				if (!gCosts.ContainsKey(n) || newGCost < gCosts[n])
				{
					gCosts[n] = newGCost;
					exploredNodes[n] = currentNode;

					int priority = newGCost + Heuristic(destinationNode, n);
					nodesToExpand.Enqueue(n, priority);
				}
			}
		}


		// The list runs from the destination back to the origin. It is empty when the destination
		// was never reached, and it holds one node when origin equals destination.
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

	/// <summary>
	/// Estimates the remaining cost as the destination's GetDistance to the node, so T must
	/// implement IGraphNode.
	/// </summary>
	private int Heuristic<T>(T a, T b) where T : IGraphNode
	{
		return a.GetDistance(b);
	}
}
