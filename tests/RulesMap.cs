using System.Collections.Generic;
using System.Linq;
using EvlaLor;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The map graph's paths, the grid's path finders, the figure's travel along a path and its glow's turn.</summary>
	public class RulesMap : RulesBase
	{
		/// <summary>
		/// A map as the story scene has it: vertices (flags named by their knot) under the map master,
		/// tagged edges whose own position is the curve's middle point.
		/// </summary>
		static MapMaster NewMap(Dictionary<string, Vector3> vertices, params (string from, string to)[] edges)
		{
			var root = new GameObject("Map", typeof(MapMaster), typeof(MapChoicesController)) { tag = "map-master" };
			var made = new Dictionary<string, GameObject>();
			foreach (var v in vertices)
			{
				var go = new GameObject(v.Key, typeof(MapVertexController), typeof(CanvasGroup), typeof(Collider2D));
				go.transform.SetParent(root.transform, false);
				go.transform.position = v.Value;
				go.AddComponent<MapChoiceView>().pathToKnot = v.Key;
				var label = new GameObject("label", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
				label.transform.SetParent(go.transform, false);
				label.text = v.Key.ToUpperInvariant();
				made[v.Key] = go;
			}
			foreach (var (from, to) in edges)
			{
				var edge = new GameObject(from + "-" + to) { tag = "map-edge" }.AddComponent<MapEdgeController>();
				edge.startVertex = made[from];
				edge.endVertex = made[to];
				edge.transform.position = (made[from].transform.position + made[to].transform.position) / 2;
			}
			// An edge whose vertex was deleted is left out of the graph.
			new GameObject("dangling") { tag = "map-edge" }.AddComponent<MapEdgeController>().startVertex = made[vertices.Keys.First()];
			MapMaster map = root.GetComponent<MapMaster>();
			map.InitGraph();
			return map;
		}

		// a - b - c - d, and a shortcut a - e - d; f stands alone.
		static MapMaster Ring()
		{
			return NewMap(new Dictionary<string, Vector3> {
				{ "a", new Vector3(0, 0, 0) }, { "b", new Vector3(2, 0, 0) }, { "c", new Vector3(4, 0, 0) },
				{ "d", new Vector3(6, 0, 0) }, { "e", new Vector3(3, 9, 0) }, { "f", new Vector3(9, 9, 0) } },
				("a", "b"), ("c", "b"), ("c", "d"), ("a", "e"), ("e", "d"));
		}

		static string Walk(MapMaster map, string from, string to)
		{
			Stack<MapMaster.PathData> path = map.GetGraphPath(map.GetVertexIDByName(from), map.GetVertexIDByName(to));
			var steps = new List<string>();
			while (path.Count > 0)
			{
				MapMaster.PathData step = path.Pop();
				steps.Add(map.GetEdgeObject(step.edge).name + ">" + map.GetVertexObject(step.vertex).name);
			}
			return string.Join(" ", steps);
		}

		[Fact]
		public void MapPathTakesFewestEdgesInTravelOrder()
		{
			MapMaster map = Ring();
			Assert.Equal("a-e>e e-d>d", Walk(map, "a", "d"));
			Assert.Equal("c-b>b a-b>a", Walk(map, "c", "a"));
			Assert.Equal("", Walk(map, "a", "f"));
			Assert.Equal("", Walk(map, "b", "b"));

			StandIn.TakeLog();
			Assert.Equal(0, map.GetVertexIDByName("nowhere"));
			Assert.Single(StandIn.TakeLog(), l => l.StartsWith("warning:"));
		}

		/// <summary>A node on a line; its distance is the A* estimate.</summary>
		sealed class Node : IGraphNode
		{
			public readonly string Name;
			readonly int x;
			public Node(string name, int x) { Name = name; this.x = x; }
			public int GetDistance(IGraphNode other) { return System.Math.Abs(x - ((Node)other).x); }
		}

		static void Link(Dictionary<Node, Dictionary<Node, int>> edges, Node a, Node b, int cost)
		{
			foreach (var (p, q) in new[] { (a, b), (b, a) })
			{
				if (!edges.ContainsKey(p)) edges[p] = new Dictionary<Node, int>();
				edges[p][q] = cost;
			}
		}

		[Fact]
		public void AStarTakesCheapestAndBreadthFirstFewestSteps()
		{
			Node o = new Node("o", 0), heavy = new Node("heavy", 1), l1 = new Node("l1", 1), l2 = new Node("l2", 2),
				dest = new Node("dest", 3), alone = new Node("alone", 9);
			var edges = new Dictionary<Node, Dictionary<Node, int>>();
			Link(edges, o, heavy, 1);
			Link(edges, heavy, dest, 10);
			Link(edges, o, l1, 1);
			Link(edges, l1, l2, 1);
			Link(edges, l2, dest, 1);

			// Both return the destination first and the origin last.
			Assert.Equal("dest l2 l1 o", string.Join(" ", new AStarPathfinding().FindPath(edges, o, dest).Select(n => n.Name)));
			Assert.Equal("dest heavy o", string.Join(" ", new BreadthFirstSearch().FindPath(edges, o, dest).Select(n => n.Name)));
			Assert.Empty(new AStarPathfinding().FindPath(edges, o, alone));
			Assert.Empty(new BreadthFirstSearch().FindPath(edges, o, alone));
			// From a node to itself: that node alone.
			Assert.Equal(new[] { o }, new AStarPathfinding().FindPath(edges, o, o));
			Assert.Equal(new[] { o }, new BreadthFirstSearch().FindPath(edges, o, o));
		}

		[Fact]
		public void TheGlowCanvasTakesTheFiguresYaw()
		{
			var figure = new GameObject("Figure");
			var glow = new GameObject("Glow Canvas", typeof(RectTransform), typeof(CanvasRotatorTracker));
			glow.transform.SetParent(figure.transform, false);
			figure.transform.eulerAngles = new Vector3(0, 30, 0);
			glow.transform.eulerAngles = new Vector3(10, 50, 0);
			Frames(1);
			Assert.Equal(10f, glow.transform.eulerAngles.x, 3);
			Assert.Equal(30f, glow.transform.eulerAngles.y, 3);
		}

		[Fact]
		public void FigureTravelsEdgeByEdgeAndTakesTheChoiceOnArrival()
		{
			Main main = NewMain();
			MapMaster map = Ring();
			var story = new GameObject("Story");
			story.SetActive(false); // only its map is needed: StoryController.Awake is not run
			StoryController.Instance = story.AddComponent<StoryController>();
			StoryController.Instance.MapMaster = map;
			FigureController figure = new GameObject("Figure").AddComponent<FigureController>();
			figure.JumpToVertex(map.GetVertexIDByName("c"));

			// No route is taken before the figure has settled idle.
			figure.TravelToNamedVertex("a");
			Assert.Contains(StandIn.TakeLog(), l => l.StartsWith("warning:"));
			StandIn.Frame();
			figure.TravelToNamedVertex("a");
			StandIn.Frame();
			Assert.Equal(FigureController.State.Traveling, figure.state);
			Assert.Equal(180f, figure.transform.eulerAngles.y, 3); // heading left
			figure.TravelToNamedVertex("d");
			Assert.Contains(StandIn.TakeLog(), l => l.StartsWith("warning:"));

			// Two edges of length 2 at speed 0.85: 3.4 s of travel, plus a frame at each vertex.
			Frames(60);
			Assert.True(figure.transform.position.x < 4 && figure.transform.position.x > 2);
			Frames(60);
			Assert.Equal(map.GetVertexIDByName("b"), figure.onVertex);
			Assert.Equal(FigureController.State.Traveling, figure.state);
			Assert.Equal("prologue", main.LocalStorage.lastActiveKnot);
			Frames(100);
			Assert.True(figure.transform.position == map.GetVertexObject(map.GetVertexIDByName("a")).transform.position);
			Assert.Equal(map.GetVertexIDByName("a"), figure.onVertex);
			Assert.Equal(FigureController.State.IdleNOOP, figure.state);
			Assert.Equal("a", main.LocalStorage.lastActiveKnot);
			Assert.Equal("A", main.LocalStorage.lastMapLocation);
			StandIn.TakeLog(); // the story part of the choice has no story here

			// The choice is taken once, not again while the figure rests there.
			main.LocalStorage.lastActiveKnot = "rest";
			Frames(5);
			Assert.Equal("rest", main.LocalStorage.lastActiveKnot);
		}
	}
}
