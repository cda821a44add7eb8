using System;
using EvlaLor;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The damage table the battle screen shows, its labels, and what each unit's Defend takes.</summary>
	public class RulesBattle : RulesBase
	{
		static readonly Type[] Types = { typeof(Spearman), typeof(HeavyInfantry), typeof(LightInfantry), typeof(Cavalry), typeof(Archer) };

		// Attacker (row) against target (column), in the order of Types, as BattleController's
		// comments give it: archers always show -1 (read as 1), a pairing not listed shows 0.
		static readonly int[,] Table =
		{
			{ 2, 1, 2, 3, 3 },
			{ 3, 2, 2, 1, 3 },
			{ 2, 2, 2, 1, 3 },
			{ 1, 2, 3, 0, 3 },
			{ -1, -1, -1, -1, -1 },
		};

		static MyUnit NewUnit(Type type, int player, int x, SquadType squad = SquadType.Wolves)
		{
			var cell = new GameObject("cell", typeof(Cell)).GetComponent<Cell>();
			cell.OffsetCoord = new Vector2(x, 0);
			var unit = (MyUnit)new GameObject(type.Name, type).GetComponent(type);
			unit.PlayerNumber = player;
			unit.SquadType = squad;
			unit.PlaceOn(cell);
			return unit;
		}

		/// <summary>Attacks a fresh unit on the next cell and returns the hit points it lost.</summary>
		static int Taken(MyUnit attacker, Type target)
		{
			MyUnit defender = NewUnit(target, 1, (int)attacker.Cell.OffsetCoord.x + 1);
			int before = defender.HitPoints;
			attacker.OnTurnStart();
			attacker.DealDamage(defender);
			return before - defender.HitPoints;
		}

		static BattleController Controller()
		{
			var go = new GameObject("Battle");
			go.SetActive(false); // the table needs no scene: Awake is not run
			return go.AddComponent<BattleController>();
		}

		[Fact]
		public void TableMatchesWhatEachUnitTakes()
		{
			BattleController battle = Controller();
			for (int a = 0; a < Types.Length; a++)
				for (int t = 0; t < Types.Length; t++)
				{
					MyUnit attacker = NewUnit(Types[a], 0, 10 * (5 * a + t));
					MyUnit target = NewUnit(Types[t], 1, 10 * (5 * a + t) + 5);
					string pair = Types[a].Name + " vs " + Types[t].Name;
					Assert.True(Table[a, t] == battle.CalculateRealDamage(attacker, target), pair);
					// Cavalry against cavalry is not listed (0) and its Defend keeps the attack factor.
					if (Table[a, t] != 0)
						Assert.True(Math.Abs(Table[a, t]) == Taken(attacker, Types[t]), pair);
				}
		}

		[Fact]
		public void BattleShipSquadDealsFourOverAnyType()
		{
			BattleController battle = Controller();
			MyUnit ship = NewUnit(typeof(Archer), 0, 0, SquadType.Battle_Ship);
			Assert.Equal(4, battle.CalculateRealDamage(ship, NewUnit(typeof(Spearman), 1, 20)));
			foreach (Type target in Types)
				Assert.Equal(4, Taken(ship, target));
		}

		[Fact]
		public void LabelsShowDamageAndBonus()
		{
			BattleController battle = Controller();
			Assert.Equal("1 dmg (-1 reduct.)", battle.DamageLabel(1));
			Assert.Equal("2 dmg (0 bonus)", battle.DamageLabel(2));
			Assert.Equal("3 dmg (+1 bonus)", battle.DamageLabel(3));
			Assert.Equal("4 dmg (+2 bonus)", battle.DamageLabel(4));
			// The archers' -1 reads as 1 damage, and an unlisted pairing as 0, both without bonus.
			Assert.Equal("1 dmg (0 bonus)", battle.DamageLabel(-1));
			Assert.Equal("0 dmg (0 bonus)", battle.DamageLabel(0));
		}
	}
}
