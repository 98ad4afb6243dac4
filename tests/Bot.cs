using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// A player who knows where every enemy piece stands. On its turn it taps one of its pieces and
	/// a highlighted square next to it: it takes what it beats, runs for the enemy flag when it gets
	/// there first and otherwise goes for the pieces closing in on its own flag, keeping away from
	/// pieces that beat it.
	/// </summary>
	public static class Bot
	{
		// What taking a piece of each rank is worth.
		private static readonly int[] VALUE = { 1000, 9, 2, 5, 4, 5, 6, 7, 8, 9, 12, 3 };
		private static readonly int[][] STEPS = { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } };
		private const int FAR = 1000;

		private static Dictionary<(int, int), UnitInfoObject> _at;
		private static HashSet<(int, int)> _lakes;

		/// <summary>The board takes the human's input: a human piece can be touched.</summary>
		public static bool HumanToMove()
		{
			int human = GameModel.Instance.HumanPlayerId;
			return GameHost.Units().Any(u => u.infoObject.playerId == human && u.GetComponent<BoxCollider2D>().enabled)
				&& !GameHost.IsOpen("AttackAnimation");
		}

		/// <summary>
		/// Plays turns until done. A game that ends otherwise is retried with the result screen's
		/// red button while retries are left, else it fails, as does one longer than maxTurns.
		/// </summary>
		public static int PlayUntil(Func<bool> done, int maxTurns, int retries = 0)
		{
			for (int turn = 0; turn < maxTurns; turn++)
			{
				GameHost.RunUntil(() => done() || HumanToMove() || GameHost.IsOpen("VictoryDefeatMenu"), 60f, "the human's turn");
				// The screen that opened shows its texts from the next frame.
				GameHost.Run(2);
				if (done())
				{
					return turn;
				}
				if (GameHost.IsOpen("VictoryDefeatMenu"))
				{
					if (retries-- <= 0)
					{
						throw new InvalidOperationException("the game ended: " + GameHost.Texts("VictoryDefeatMenu"));
					}
					GameHost.Click("VictoryDefeatMenu", "OnRedButtonClicked");
					continue;
				}
				PlayTurn();
			}
			throw new TimeoutException("no end after " + maxTurns + " turns");
		}

		public static void PlayTurn()
		{
			CloseTip();
			int human = GameModel.Instance.HumanPlayerId;
			_at = GameHost.Units().ToDictionary(u => (u.infoObject.x, u.infoObject.y), u => u.infoObject);
			_lakes = new HashSet<(int, int)>(UnityEngine.Object.FindObjectOfType<BoardManager>()
				.GetComponentsInChildren<TileScript>(true).Where(t => t.Blocked).Select(t => (t.gridX, t.gridY)));
			UnitInfoObject flag = _at.Values.FirstOrDefault(o => o.playerId == human && o.rank == StrategoConstants.FLAG_RANK);
			List<UnitInfoObject> enemies = _at.Values.Where(o => o.playerId != human).ToList();

			// How many moves each enemy piece needs to take the own flag.
			Dictionary<UnitInfoObject, int> threat = enemies.ToDictionary(e => e,
				e => flag == null || e.rank == StrategoConstants.FLAG_RANK || e.rank == StrategoConstants.BOMB_RANK ? FAR : Distances(e.x, e.y, e).GetValueOrDefault((flag.x, flag.y), FAR));
			int enemyToFlag = threat.Values.DefaultIfEmpty(FAR).Min();

			var moves = new List<(double score, UnitInfoObject unit, int x, int y)>();
			foreach (UnitInfoObject u in _at.Values.Where(i => i.playerId == human && i.rank != StrategoConstants.FLAG_RANK && i.rank != StrategoConstants.BOMB_RANK).ToList())
			{
				foreach (int[] d in STEPS)
				{
					int x = u.x + d[0], y = u.y + d[1];
					UnitInfoObject there;
					_at.TryGetValue((x, y), out there);
					if (x >= 0 && x <= 9 && y >= 0 && y <= 9 && !_lakes.Contains((x, y)) && (there == null || there.playerId != human))
					{
						moves.Add((Score(u, x, y, there, threat, enemyToFlag), u, x, y));
					}
				}
			}

			foreach (var move in moves.OrderByDescending(m => m.score))
			{
				GameHost.Tap(move.unit.x, move.unit.y);
				CloseTip();
				if (GameHost.Tile(move.x, move.y).Highlighted)
				{
					GameHost.Tap(move.x, move.y);
					return;
				}
			}
			throw new InvalidOperationException("the bot found no move");
		}

		/// <summary>A tip over the board is read and closed, as the player does.</summary>
		private static void CloseTip()
		{
			if (GameHost.IsOpen("DefaultMenu"))
			{
				GameHost.Press("DefaultOkButton");
			}
		}

		private static double Score(UnitInfoObject u, int x, int y, UnitInfoObject target, Dictionary<UnitInfoObject, int> threat, int enemyToFlag)
		{
			if (target != null)
			{
				// Taking the flag wins; stopping a piece about to take the own flag comes next.
				int won = Move.winner(u.rank, target.rank);
				double defence = threat[target] <= 2 ? 2e6 : 0;
				return target.rank == StrategoConstants.FLAG_RANK ? 1e7 : won == 1 ? 1e6 + VALUE[target.rank] * 10 + defence : won == 0 ? defence + VALUE[target.rank] - VALUE[u.rank] : -1e5;
			}

			double score = 0;
			foreach (int[] d in STEPS)
			{
				UnitInfoObject near;
				if (_at.TryGetValue((x + d[0], y + d[1]), out near) && near.playerId != u.playerId
					&& near.rank != StrategoConstants.FLAG_RANK && near.rank != StrategoConstants.BOMB_RANK && Move.winner(near.rank, u.rank) == 1)
				{
					score -= 2e4;
				}
			}

			// Towards the pieces this one beats: the flag when it is reached before the enemy reaches
			// the own one, else the pieces closest to the own flag.
			double best = 0;
			foreach (KeyValuePair<(int, int), int> reached in Distances(x, y, u))
			{
				UnitInfoObject goal;
				if (!_at.TryGetValue(reached.Key, out goal) || goal.playerId == u.playerId || Move.winner(u.rank, goal.rank) != 1)
				{
					continue;
				}
				double value = goal.rank == StrategoConstants.FLAG_RANK ? (reached.Value < enemyToFlag ? 1e4 : 20) : VALUE[goal.rank] * 10 + 3e3 / threat[goal];
				best = Math.Max(best, value / reached.Value);
			}
			return score + best;
		}

		/// <summary>
		/// Moves from x,y to every square the mover reaches over empty squares and pieces it beats
		/// (its own square counts as empty); other pieces are reached but not passed.
		/// </summary>
		private static Dictionary<(int, int), int> Distances(int x, int y, UnitInfoObject mover)
		{
			Dictionary<(int, int), int> dist = new Dictionary<(int, int), int> { { (x, y), 0 } };
			Queue<(int, int)> queue = new Queue<(int, int)>();
			queue.Enqueue((x, y));
			while (queue.Count > 0)
			{
				var (cx, cy) = queue.Dequeue();
				foreach (int[] d in STEPS)
				{
					int nx = cx + d[0], ny = cy + d[1];
					if (nx < 0 || nx > 9 || ny < 0 || ny > 9 || _lakes.Contains((nx, ny)) || dist.ContainsKey((nx, ny)))
					{
						continue;
					}
					dist[(nx, ny)] = dist[(cx, cy)] + 1;
					UnitInfoObject other;
					if (!_at.TryGetValue((nx, ny), out other) || other == mover
						|| (other.playerId != mover.playerId && other.rank != StrategoConstants.FLAG_RANK && Move.winner(mover.rank, other.rank) == 1))
					{
						queue.Enqueue((nx, ny));
					}
				}
			}
			return dist;
		}
	}
}
