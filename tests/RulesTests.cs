using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rules engine and the computer player, driven through StrategoAPI in the main menu, where
	/// no level listens to its events. Units are written "player:rank@x,y" on board squares; a
	/// trailing "!" marks a piece the opponent has seen in battle.
	/// </summary>
	public class RulesTests : IDisposable
	{
		private static readonly List<GridObject> Lakes = new[] { 2, 3, 6, 7 }.SelectMany(x => new[] { 4, 5 }.Select(y => new GridObject(x, y))).ToList();

		// OnMove as {success 1/0, player, unitId, rank, fromX, fromY, toX, toY, result, targetId, targetRank}.
		private readonly List<int[]> _moves = new List<int[]>();
		private readonly List<string> _ends = new List<string>();
		private List<GridObject> _possible;
		private List<UnitInfoObject> _init2;
		private readonly int _difficulty;

		private static StrategoAPI Api
		{
			get { return StrategoAPI.Instance; }
		}

		public RulesTests()
		{
			GameHost.Load("MainMenu");
			_difficulty = GameModel.Instance.DifficultyLevel;
			Api.OnInitBoard += OnInitBoard;
			Api.OnPossibleMoves += OnPossibleMoves;
			Api.OnMove += OnMove;
			Api.OnLevelEnd += OnLevelEnd;
		}

		public void Dispose()
		{
			Api.OnInitBoard -= OnInitBoard;
			Api.OnPossibleMoves -= OnPossibleMoves;
			Api.OnMove -= OnMove;
			Api.OnLevelEnd -= OnLevelEnd;
			if (GameModel.Instance.DifficultyLevel != _difficulty)
			{
				GameModel.Instance.DifficultyLevel = _difficulty;
			}
		}

		private void OnInitBoard(bool success, List<UnitInfoObject> units1, List<UnitInfoObject> units2)
		{
			_init2 = units2;
		}

		private void OnPossibleMoves(bool success, int player, int unitId, List<GridObject> moves)
		{
			_possible = moves;
		}

		private void OnMove(bool success, int player, int unitId, int rank, int fromX, int fromY, int toX, int toY, int result, int targetId, int targetRank)
		{
			_moves.Add(new[] { success ? 1 : 0, player, unitId, rank, fromX, fromY, toX, toY, result, targetId, targetRank });
		}

		private void OnLevelEnd(string result)
		{
			_ends.Add(result);
		}

		/// <summary>
		/// InitBoard with those units; with a known piece as a restored save (savedData: board squares
		/// and beliefs kept), else as setups, player 2's written from its own side.
		/// </summary>
		private void Init(params string[] units)
		{
			bool saved = units.Any(u => u.EndsWith("!"));
			List<UnitInfoObject>[] lists = { new List<UnitInfoObject>(), new List<UnitInfoObject>() };
			foreach (string u in units)
			{
				int[] v = u.TrimEnd('!').Split(':', '@', ',').Select(int.Parse).ToArray();
				double[] probs = u.EndsWith("!") ? new double[Pieces.NUMBER_OF_RANKS] : null;
				if (probs != null)
				{
					probs[v[1]] = 1;
				}
				lists[v[0] - 1].Add(new UnitInfoObject(0, v[1], v[2], v[0] == 2 && !saved ? 9 - v[3] : v[3], v[0], probs));
			}
			Api.InitBoard(40, Lakes, lists[0], lists[1], saved);
			_moves.Clear();
			_ends.Clear();
		}

		private static UnitInfoObject Unit(int x, int y)
		{
			return Api.GetUnits(1).Concat(Api.GetUnits(2)).FirstOrDefault(u => u.x == x && u.y == y);
		}

		/// <summary>"player:rank" on the square, or ".".</summary>
		private static string At(int x, int y)
		{
			UnitInfoObject u = Unit(x, y);
			return u == null ? "." : u.playerId + ":" + u.rank;
		}

		/// <summary>Moves the unit on x,y to tx,ty; what OnMove reported.</summary>
		private int[] Play(int x, int y, int tx, int ty)
		{
			UnitInfoObject u = Unit(x, y);
			Api.Move(u.playerId, u.unitId, tx, ty);
			return _moves.Last();
		}

		/// <summary>The unit's possible moves, "x,y" sorted, a barred one marked "x".</summary>
		private string Moves(int x, int y)
		{
			UnitInfoObject u = Unit(x, y);
			Api.PossibleMoves(u.playerId, u.unitId, x, y);
			return string.Join(" ", _possible.Select(g => g.gridX + "," + g.gridY + (g.moveAllowed ? "" : "x")).OrderBy(s => s, StringComparer.Ordinal));
		}

		private static double Prob(int rank, int x, int y)
		{
			return Math.Round(Api.GetProb(1, rank, x, y), 3);
		}

		[Theory]
		[InlineData(4, -1, -1)]
		[InlineData(5, 5, 0)]
		[InlineData(6, 5, 1)]
		[InlineData(4, 5, 2)]
		[InlineData(1, 10, 1)] // the spy takes the marshal when it attacks
		[InlineData(10, 1, 1)] // but not when the marshal attacks
		[InlineData(3, 11, 1)] // only a miner takes a bomb
		[InlineData(9, 11, 2)]
		[InlineData(1, 0, 1)] // anything takes the flag
		public void Move_BattleOutcome_FollowsTheRanks(int attacker, int defender, int result)
		{
			Init(defender < 0 ? new[] { "1:0@0,0", "1:" + attacker + "@4,3" } : new[] { "1:0@0,0", "1:" + attacker + "@4,3", "2:" + defender + "@4,4" });

			int[] m = Play(4, 3, 4, 4);

			Assert.Equal(new[] { 1, result, defender }, new[] { m[0], m[8], m[10] });
			Assert.Equal(result == 2 ? "2:" + defender : result == 0 ? "." : "1:" + attacker, At(4, 4));
			Assert.Equal(".", At(4, 3));
			Assert.Equal(new[] { result == 0 || result == 2 ? 1 : 0, result == 0 || result == 1 ? 1 : 0 }, new[] { Api.GetUnitsLossed(1), Api.GetUnitsLossed(2) });
		}

		[Fact]
		public void PossibleMoves_ScoutsRunInLines_LakesEdgesAndPiecesStop_BombsAndFlagsStay()
		{
			Init("1:0@0,0", "1:11@4,1", "1:4@0,3", "1:11@1,3", "1:2@4,4", "2:4@4,7", "2:0@9,9");

			// Up to the enemy (an attack) and no further, down to its own bomb, a lake either side.
			Assert.Equal("4,2 4,3 4,5 4,6 4,7 5,4", Moves(4, 4));
			// One square, not off the board, not onto its own piece.
			Assert.Equal("0,2 0,4", Moves(0, 3));
			Assert.Equal("", Moves(4, 1));
			Assert.Equal("", Moves(0, 0));

			Assert.Equal(0, Play(4, 4, 4, 8)[0]);
			Assert.Equal(0, Play(4, 4, 3, 4)[0]);
			Assert.Equal("1:2", At(4, 4));
		}

		[Fact]
		public void PossibleMoves_BackAndForth_FourthTimeIsBarred()
		{
			Init("1:0@9,0", "1:4@0,1", "2:0@9,9", "2:4@0,8");
			Play(0, 1, 0, 2);
			Play(0, 8, 0, 7);
			Play(0, 2, 0, 1);
			Play(0, 7, 0, 8);
			Play(0, 1, 0, 2);

			Assert.Equal("0,1x 0,3 1,2", Moves(0, 2));
			Assert.Equal(0, Play(0, 2, 0, 1)[0]);
			Assert.Equal("1:4", At(0, 2));

			// Another way lifts the bar.
			Play(0, 2, 1, 2);
			Play(1, 2, 0, 2);
			Assert.Equal("0,1 0,3 1,2", Moves(0, 2));
		}

		[Fact]
		public void InitBoard_MirrorsPlayer2UnlessSaved_FillsAMissingSetupFromTheArmy()
		{
			var p1 = new List<UnitInfoObject> { new UnitInfoObject(0, 0, 0, 0, 1) };
			Func<List<UnitInfoObject>> p2 = () => new List<UnitInfoObject> { new UnitInfoObject(0, 4, 3, 6, 2, new double[] { 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0 }), new UnitInfoObject(0, 0, 9, 0, 2) };

			Api.InitBoard(40, Lakes, p1, p2(), false);
			Assert.Equal(new[] { "1:0", "2:4", "2:0", "." }, new[] { At(0, 0), At(3, 3), At(9, 9), At(3, 6) });
			Assert.Equal(0.5, Prob(4, 3, 3));

			Api.InitBoard(40, Lakes, p1, p2(), true);
			Assert.Equal(new[] { "2:4", "2:0", "." }, new[] { At(3, 6), At(9, 0), At(3, 3) });
			Assert.Equal(1.0, Prob(4, 3, 6));

			Api.InitBoard(20, Lakes, p1, null, false);
			ArmySettings a = new ArmySettings(ArmyTypes.ARMY_20);
			int[] army = { a.flags, a.spys, a.scouts, a.miners, a.sergeants, a.lieutenants, a.captains, a.majors, a.colonels, a.generals, a.marshals, a.bombs };
			Assert.Equal(army, Enumerable.Range(0, Pieces.NUMBER_OF_RANKS).Select(r => _init2.Count(u => u.rank == r)).ToArray());
			Assert.All(_init2, u => Assert.InRange(u.y, 6, 9));
			Assert.Equal(_init2.Count, _init2.Select(u => u.x * 10 + u.y).Distinct().Count());
			Assert.Single(Api.GetUnits(1));
		}

		[Theory]
		[InlineData("1:0@0,0 1:4@5,5 1:2@9,0 2:0@5,6 2:4@9,9", "5,5>5,6", LevelStates.PLAYER1_WON)] // flag taken
		[InlineData("1:0@0,0 1:4@5,5 2:0@5,8 2:4@9,9", "5,5>5,6", null)] // a plain move
		[InlineData("1:0@0,0 1:11@1,0 1:4@5,5 2:10@5,6 2:0@9,9", "5,6>5,5", LevelStates.PLAYER2_WON)] // opponent left without a move
		[InlineData("1:0@0,0 1:4@5,5 2:11@5,6 2:4@9,9 2:0@9,8", "5,5>5,6", LevelStates.PLAYER2_WON)] // mover left without a move
		[InlineData("1:0@0,0 1:5@5,5 2:5@5,6 2:0@9,9", "5,5>5,6", LevelStates.TIE)] // both left without a move
		public void CheckLevelEnd_AfterAMove_EndsOnceWithTheState(string units, string move, string state)
		{
			Init(units.Split(' '));
			int[] xy = move.Split(',', '>').Select(int.Parse).ToArray();
			int[] m = Play(xy[0], xy[1], xy[2], xy[3]);

			Api.CheckLevelEnd(m[8], m[10], m[1]);
			Api.CheckLevelEnd(m[8], m[10], m[1]);

			Assert.Equal(state == null ? new string[0] : new[] { state }, _ends);
		}

		[Fact]
		public void GetProb_FollowsMovesAndBattles()
		{
			Init("1:0@0,0", "1:4@5,3", "1:11@9,4", "2:0@0,9", "2:11@1,9", "2:2@9,6", "2:6@5,4");
			Assert.Equal(new[] { 0.25, 0.25, 0.25, 0.25 }, new[] { Prob(0, 9, 6), Prob(2, 9, 6), Prob(6, 9, 6), Prob(11, 9, 6) });

			Play(9, 6, 9, 5);
			// A moved piece is no flag or bomb; the unmoved ones take what it leaves.
			Assert.Equal(new[] { 0, 0.5, 0.5, 0 }, new[] { Prob(0, 9, 5), Prob(2, 9, 5), Prob(6, 9, 5), Prob(11, 9, 5) });
			Assert.Equal(0.333, Prob(0, 0, 9));

			// The winner of a battle is known, attacker or defender.
			Play(5, 4, 5, 3);
			Assert.Equal(new[] { 1.0, 1.0 }, new[] { Prob(6, 5, 3), Prob(2, 9, 5) });
			Play(9, 5, 9, 4);
			Assert.Equal(1.0, Math.Round(Api.GetProb(2, 11, 9, 4), 3));

			Assert.True(Api.GetProb(1, 0, 4, 4) < 0);
			Assert.True(Api.GetProb(1, 0, 0, 0) < 0);
		}

		[Fact]
		public void AiMove_AgainstItself_PlaysTheGameToItsEnd()
		{
			GameModel.Instance.DifficultyLevel = 3;
			UnityEngine.Random.InitState(3);
			Api.InitBoard(40, Lakes, null, null, false);
			_ends.Clear();

			int player = 1;
			for (int turn = 0; turn < 2000 && _ends.Count == 0; turn++, player = 3 - player)
			{
				int before = _moves.Count;
				Api.AiMove(player);
				if (_moves.Count > before)
				{
					int[] m = _moves.Last();
					Assert.Equal(1, m[0]);
					Api.CheckLevelEnd(m[8], m[10], player);
				}
			}

			Assert.Single(_ends);
			Assert.Contains(_ends[0], new[] { LevelStates.PLAYER1_WON, LevelStates.PLAYER2_WON, LevelStates.TIE });
		}

		[Fact]
		public void AiMove_TakesAKnownWeakerPieceNextToIt()
		{
			GameModel.Instance.DifficultyLevel = 3;
			Init("1:0@0,0", "1:11@1,0", "1:11@0,1", "1:9@4,3", "1:4@0,3", "2:6@4,4!", "2:0@9,9", "2:5@0,6", "2:7@9,6", "2:11@8,9");

			Api.AiMove(1);

			int[] m = _moves.Last();
			Assert.Equal(new[] { 1, 9, 4, 3, 4, 4, 1 }, new[] { m[0], m[3], m[4], m[5], m[6], m[7], m[8] });
		}

		[Fact]
		public void AiMove_MovesAKnownValuablePieceAwayFromAKnownStrongerEnemy()
		{
			GameModel.Instance.DifficultyLevel = 3;
			Init("1:0@0,0", "1:11@1,0", "1:9@4,2!", "1:4@0,3", "2:10@4,3!", "2:0@9,9", "2:5@0,6", "2:11@8,9");

			Api.AiMove(1);

			int[] m = _moves.Last();
			Assert.Equal(new[] { 1, 9, 4, 2 }, new[] { m[0], m[3], m[4], m[5] });
			Assert.False(StrategoBoard.nextTo(m[6], m[7], 4, 3) || (m[6] == 4 && m[7] == 3));
		}
	}
}
