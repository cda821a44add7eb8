// Stand-in for the turn-based grid framework's pathfinding types: IGraphNode, IPathfinding,
// IPriorityQueue and HeapPriorityQueue (global namespace, as AStarPathfinding and BreadthFirstSearch expect).
using System.Collections.Generic;

/// <summary>A node of a graph that can estimate its distance to another node.</summary>
public interface IGraphNode
{
	int GetDistance(IGraphNode other);
}

/// <summary>Base of the path finders: edges map a node to its neighbours and the cost of reaching each.</summary>
public abstract class IPathfinding
{
	public abstract List<T> FindPath<T>(Dictionary<T, Dictionary<T, int>> edges, T originNode, T destinationNode) where T : IGraphNode;

	/// <summary>The nodes an edge leads to from the node; none when the node has no entry.</summary>
	protected List<T> GetNeigbours<T>(Dictionary<T, Dictionary<T, int>> edges, T node) where T : IGraphNode
	{
		Dictionary<T, int> neighbours;
		return edges.TryGetValue(node, out neighbours) ? new List<T>(neighbours.Keys) : new List<T>();
	}
}

public interface IPriorityQueue<T>
{
	int Count { get; }
	void Enqueue(T item, int priority);
	/// <summary>Removes and returns the item of lowest priority.</summary>
	T Dequeue();
}

/// <summary>The framework's min-heap, here .NET's PriorityQueue.</summary>
public class HeapPriorityQueue<T> : IPriorityQueue<T>
{
	private readonly PriorityQueue<T, int> _queue = new PriorityQueue<T, int>();

	public int Count { get { return _queue.Count; } }
	public void Enqueue(T item, int priority) { _queue.Enqueue(item, priority); }
	public T Dequeue() { return _queue.Dequeue(); }
}
