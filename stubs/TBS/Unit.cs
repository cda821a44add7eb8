// Stand-in for the turn-based grid framework's Unit.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit of a player on the grid. Each turn it may move over cells within MovementPoints (along
/// AStarPathfinding's path) and attack once an enemy within AttackRange; an attack ends its moving.
/// A click (OnMouseDown) raises UnitClicked, which the CellGrid passes to its state.
/// </summary>
public class Unit : MonoBehaviour
{
	public int PlayerNumber;
	public int HitPoints = 10;
	public int AttackFactor = 2;
	/// <summary>Shown to the player only; Defend and its overrides decide the damage.</summary>
	public int DefenceFactor = 1;
	public int AttackRange = 1;
	public int MovementPoints = 3;

	/// <summary>The cell the unit stands on (set by PlaceOn).</summary>
	public Cell Cell;

	private int _movementPointsLeft;
	private bool _canAttack;

	public event EventHandler UnitClicked;
	public event EventHandler UnitSelected;
	public event EventHandler UnitDeselected;
	public event EventHandler UnitHighlighted;
	public event EventHandler UnitDehighlighted;
	public event EventHandler UnitMoved;
	public event EventHandler UnitDestroyed;

	public void OnMouseDown()
	{
		if (UnitClicked != null)
			UnitClicked.Invoke(this, EventArgs.Empty);
	}

	public void OnMouseEnter()
	{
		if (UnitHighlighted != null)
			UnitHighlighted.Invoke(this, EventArgs.Empty);
	}

	public void OnMouseExit()
	{
		if (UnitDehighlighted != null)
			UnitDehighlighted.Invoke(this, EventArgs.Empty);
	}

	/// <summary>Called for the units of the player whose turn begins.</summary>
	public void OnTurnStart()
	{
		_movementPointsLeft = MovementPoints;
		_canAttack = true;
	}

	public void OnUnitSelected()
	{
		if (UnitSelected != null)
			UnitSelected.Invoke(this, EventArgs.Empty);
	}

	public void OnUnitDeselected()
	{
		if (UnitDeselected != null)
			UnitDeselected.Invoke(this, EventArgs.Empty);
	}

	public bool IsUnitAttackable(Unit other)
	{
		return _canAttack && other != null && other.PlayerNumber != PlayerNumber
			&& Cell.GetDistance(other.Cell) <= AttackRange;
	}

	/// <summary>Attacks the unit if it can: the target's Defend takes AttackFactor (or what its override makes of it).</summary>
	public void DealDamage(Unit other)
	{
		if (!IsUnitAttackable(other))
			return;
		_canAttack = false;
		_movementPointsLeft = 0;
		other.Defend(this, AttackFactor);
	}

	/// <summary>Takes the damage; at 0 hit points the unit is destroyed.</summary>
	protected virtual void Defend(Unit other, int damage)
	{
		HitPoints = Math.Max(0, HitPoints - damage);
		if (HitPoints > 0)
			return;
		Cell.IsTaken = false;
		if (UnitDestroyed != null)
			UnitDestroyed.Invoke(this, EventArgs.Empty);
		Destroy(gameObject);
	}

	/// <summary>
	/// The free cells the unit can reach this turn, one movement point a step, each with
	/// AStarPathfinding's path to it (destination first, the unit's own cell last).
	/// </summary>
	public Dictionary<Cell, List<Cell>> GetAvailableDestinations(List<Cell> cells)
	{
		var destinations = new Dictionary<Cell, List<Cell>>();
		var edges = new Dictionary<Cell, Dictionary<Cell, int>>();
		foreach (Cell c in cells)
		{
			if (c.IsTaken && c != Cell)
				continue;
			var e = new Dictionary<Cell, int>();
			foreach (Cell n in c.GetNeighbours(cells))
				if (!n.IsTaken)
					e[n] = 1;
			edges[c] = e;
		}
		var pathfinding = new AStarPathfinding();
		foreach (Cell c in edges.Keys)
		{
			if (c == Cell || c.GetDistance(Cell) > _movementPointsLeft)
				continue;
			List<Cell> path = pathfinding.FindPath(edges, Cell, c);
			if (path.Count > 0 && path.Count - 1 <= _movementPointsLeft)
				destinations[c] = path;
		}
		return destinations;
	}

	/// <summary>Moves to the cell along the path (as GetAvailableDestinations gives it), paying its steps.</summary>
	public void Move(Cell destination, List<Cell> path)
	{
		_movementPointsLeft -= path.Count - 1;
		Cell.IsTaken = false;
		PlaceOn(destination);
		if (UnitMoved != null)
			UnitMoved.Invoke(this, EventArgs.Empty);
	}

	/// <summary>Stands the unit on the cell (its position, keeping its own z).</summary>
	public void PlaceOn(Cell cell)
	{
		Cell = cell;
		cell.IsTaken = true;
		Vector3 p = cell.transform.position;
		transform.position = new Vector3(p.x, p.y, transform.position.z);
	}
}
