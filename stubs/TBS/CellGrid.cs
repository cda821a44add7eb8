// Stand-in for the turn-based grid framework's CellGrid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The battle grid. At Start it takes every Cell under its own GameObject and every Unit under
/// UnitsParent; each unit stands on the cell nearest to it. Player 0 plays by clicks; player 1's
/// turn is plain: each of its units attacks one unit in range, then the turn ends. GameEnded is raised once one player's units are
/// left, while CurrentPlayerNumber is the player that destroyed the last enemy.
/// </summary>
public class CellGrid : MonoBehaviour
{
	public event EventHandler GameEnded;

	public Transform UnitsParent;

	public List<Cell> Cells { get; private set; } = new List<Cell>();
	public List<Unit> Units { get; private set; } = new List<Unit>();
	public int CurrentPlayerNumber { get; private set; }
	public bool IsGameOver { get; private set; }

	private CellGridState _cellGridState;

	/// <summary>Setting it leaves the old state (OnStateExit) and enters the new one (OnStateEnter).</summary>
	public CellGridState CellGridState
	{
		get { return _cellGridState; }
		set
		{
			if (_cellGridState != null)
				_cellGridState.OnStateExit();
			_cellGridState = value;
			_cellGridState.OnStateEnter();
		}
	}

	void Start()
	{
		Cells = new List<Cell>(GetComponentsInChildren<Cell>());
		foreach (Cell cell in Cells)
			cell.CellClicked += (sender, e) => { if (!IsGameOver) CellGridState.OnCellSelected((Cell)sender); };

		Units = new List<Unit>(UnitsParent.GetComponentsInChildren<Unit>());
		foreach (Unit unit in Units)
		{
			unit.PlaceOn(Cells.OrderBy(c => ((Vector2)(c.transform.position - unit.transform.position)).sqrMagnitude).First());
			unit.UnitClicked += (sender, e) => { if (!IsGameOver) CellGridState.OnUnitClicked((Unit)sender); };
			unit.UnitDestroyed += OnUnitDestroyed;
		}

		CurrentPlayerNumber = 0;
		foreach (Unit unit in Units.FindAll(u => u.PlayerNumber == 0))
			unit.OnTurnStart();
		CellGridState = new CellGridStateWaitingForInput(this);
	}

	/// <summary>Ends the current turn; player 1's plain turn follows, then player 0's turn unless the game has ended.</summary>
	public void EndTurn()
	{
		while (!IsGameOver)
		{
			CellGridState = new CellGridStateWaitingForInput(this);
			CurrentPlayerNumber = (CurrentPlayerNumber + 1) % 2;
			List<Unit> playing = Units.FindAll(u => u.PlayerNumber == CurrentPlayerNumber);
			foreach (Unit unit in playing)
				unit.OnTurnStart();
			if (CurrentPlayerNumber == 0)
				return;
			foreach (Unit unit in playing)
			{
				Unit target = Units.Find(u => unit.IsUnitAttackable(u));
				if (target != null && !IsGameOver)
					unit.DealDamage(target);
			}
		}
	}

	private void OnUnitDestroyed(object sender, EventArgs e)
	{
		Units.Remove((Unit)sender);
		if (Units.Exists(u => u.PlayerNumber != Units[0].PlayerNumber))
			return;
		IsGameOver = true;
		if (GameEnded != null)
			GameEnded.Invoke(this, EventArgs.Empty);
	}
}
