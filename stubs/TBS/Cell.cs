// Stand-in for the turn-based grid framework's Cell (here a square grid cell).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A square cell of the battle grid at OffsetCoord (column, row); its GameObject's position is where
/// units stand. A click (OnMouseDown) raises CellClicked, which the CellGrid passes to its state.
/// </summary>
public class Cell : MonoBehaviour, IGraphNode
{
	public Vector2 OffsetCoord;
	/// <summary>True while a unit stands here.</summary>
	public bool IsTaken;

	public event EventHandler CellClicked;

	public void OnMouseDown()
	{
		if (CellClicked != null)
			CellClicked.Invoke(this, EventArgs.Empty);
	}

	/// <summary>Steps between the cells, sideways moves only.</summary>
	public int GetDistance(IGraphNode other)
	{
		Vector2 o = ((Cell)other).OffsetCoord;
		return (int)Math.Round(Math.Abs(OffsetCoord.x - o.x) + Math.Abs(OffsetCoord.y - o.y));
	}

	/// <summary>The cells of the list one step away.</summary>
	public List<Cell> GetNeighbours(List<Cell> cells)
	{
		return cells.FindAll(c => GetDistance(c) == 1);
	}

	/// <summary>Clears the cell's highlight; the stand-in draws none.</summary>
	public void UnMark() { }
}
