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

/// <summary>A binary min-heap; items of equal priority leave in the order they came.</summary>
public class HeapPriorityQueue<T> : IPriorityQueue<T>
{
	private readonly List<(T item, int priority, long order)> _heap = new List<(T, int, long)>();
	private long _added;

	public int Count { get { return _heap.Count; } }

	public void Enqueue(T item, int priority)
	{
		_heap.Add((item, priority, _added++));
		int i = _heap.Count - 1;
		while (i > 0 && Less(i, (i - 1) / 2))
		{
			Swap(i, (i - 1) / 2);
			i = (i - 1) / 2;
		}
	}

	public T Dequeue()
	{
		T top = _heap[0].item;
		int last = _heap.Count - 1;
		_heap[0] = _heap[last];
		_heap.RemoveAt(last);
		int i = 0;
		while (true)
		{
			int smallest = i, l = 2 * i + 1, r = l + 1;
			if (l < _heap.Count && Less(l, smallest)) smallest = l;
			if (r < _heap.Count && Less(r, smallest)) smallest = r;
			if (smallest == i) break;
			Swap(i, smallest);
			i = smallest;
		}
		return top;
	}

	private bool Less(int a, int b)
	{
		return _heap[a].priority < _heap[b].priority
			|| (_heap[a].priority == _heap[b].priority && _heap[a].order < _heap[b].order);
	}

	private void Swap(int a, int b)
	{
		var t = _heap[a];
		_heap[a] = _heap[b];
		_heap[b] = t;
	}
}
