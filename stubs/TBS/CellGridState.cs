// Stand-in for the turn-based grid framework's grid states: CellGridState, CellGridStateWaitingForInput
// and CellGridStateUnitSelected.
using System.Collections.Generic;

/// <summary>What clicks on cells and units do; CellGrid.CellGridState holds the current one.</summary>
public abstract class CellGridState
{
	protected CellGrid _cellGrid;

	protected CellGridState(CellGrid cellGrid)
	{
		_cellGrid = cellGrid;
	}

	public virtual void OnStateEnter() { }
	public virtual void OnStateExit() { }
	/// <summary>A click on the cell.</summary>
	public virtual void OnCellSelected(Cell cell) { }
	public virtual void OnUnitClicked(Unit unit) { }
}

/// <summary>Waits for the current player to click one of its units.</summary>
public class CellGridStateWaitingForInput : CellGridState
{
	public CellGridStateWaitingForInput(CellGrid cellGrid) : base(cellGrid) { }

	public override void OnUnitClicked(Unit unit)
	{
		if (unit.PlayerNumber == _cellGrid.CurrentPlayerNumber)
			_cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, unit);
	}
}

/// <summary>
/// A unit is selected: a cell it can reach moves it there, an enemy in range is attacked, another own
/// unit is selected instead; anything else deselects it.
/// </summary>
public class CellGridStateUnitSelected : CellGridState
{
	private readonly Unit _unit;
	private Dictionary<Cell, List<Cell>> _paths;

	public CellGridStateUnitSelected(CellGrid cellGrid, Unit unit) : base(cellGrid)
	{
		_unit = unit;
	}

	public override void OnStateEnter()
	{
		_unit.OnUnitSelected();
		_paths = _unit.GetAvailableDestinations(_cellGrid.Cells);
	}

	public override void OnStateExit()
	{
		_unit.OnUnitDeselected();
	}

	public override void OnCellSelected(Cell cell)
	{
		List<Cell> path;
		if (!_paths.TryGetValue(cell, out path))
		{
			_cellGrid.CellGridState = new CellGridStateWaitingForInput(_cellGrid);
			return;
		}
		_unit.Move(cell, path);
		_cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, _unit);
	}

	public override void OnUnitClicked(Unit unit)
	{
		if (unit != _unit && unit.PlayerNumber == _unit.PlayerNumber)
		{
			_cellGrid.CellGridState = new CellGridStateUnitSelected(_cellGrid, unit);
			return;
		}
		if (_unit.IsUnitAttackable(unit))
			_unit.DealDamage(unit);
		// Once the game has ended the state is left as its GameEnded handlers set it.
		if (!_cellGrid.IsGameOver)
			_cellGrid.CellGridState = new CellGridStateWaitingForInput(_cellGrid);
	}
}
