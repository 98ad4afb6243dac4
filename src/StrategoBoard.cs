using System.Collections.Generic;

/// <summary>
/// The 10x10 board of the running game: lakes, live units, what each side has seen of the
/// other's pieces and the record behind the rule against moving back and forth. Units are
/// UnitInfoObjects owned by the board; their probs hold the opponent's belief about their rank.
/// </summary>
public class StrategoBoard {

	public const int SIZE = 10;

	/// <summary>
	/// A piece may move between the same two squares at most this many times in a row (A to B, B to
	/// A, A to B); the next move back is barred until the player moves another way.
	/// </summary>
	public const int MAX_REPEATED_MOVES = 3;

	private const int SCOUT_RANK = 2;

	private static bool[,] lakes = new bool[SIZE,SIZE];
	private static readonly int[][] moveDirections = { new int[]{ 0, 1 }, new int[]{ 0, -1 }, new int[]{ 1, 0 }, new int[]{ -1, 0 } };

	private UnitInfoObject[,] grid = new UnitInfoObject[SIZE,SIZE];
	private List<UnitInfoObject> units;
	private HashSet<int> moved = new HashSet<int>();
	private HashSet<int> known = new HashSet<int>();
	// Per player: {fromX, fromY, toX, toY, repeat count} of its last move.
	private int[][] lastMoves = new int[3][];

	public Graveyard Graveyard { get; private set; }

	/// <summary>
	/// With restoreBeliefs the units' probs are what each side had learnt: certainty of its own
	/// rank marks a piece known, no chance of flag or bomb marks it moved.
	/// </summary>
	public StrategoBoard( List<GridObject> blockedTiles, List<UnitInfoObject> allUnits, bool restoreBeliefs ) {
		lakes = new bool[SIZE,SIZE];
		if( blockedTiles != null ) {
			foreach( GridObject tile in blockedTiles )
				lakes[tile.gridX,tile.gridY] = true;
		}
		units = new List<UnitInfoObject>( allUnits );
		foreach( UnitInfoObject u in units ) {
			grid[u.x,u.y] = u;
			if( restoreBeliefs && u.probs != null ) {
				if( u.probs[u.rank] >= 0.999 ) {
					known.Add( u.unitId );
					if( u.rank != StrategoConstants.FLAG_RANK && u.rank != StrategoConstants.BOMB_RANK )
						moved.Add( u.unitId );
				} else if( u.probs[StrategoConstants.FLAG_RANK] <= 0 && u.probs[StrategoConstants.BOMB_RANK] <= 0 ) {
					moved.Add( u.unitId );
				}
			}
			u.probs = new double[Pieces.NUMBER_OF_RANKS];
		}
		Graveyard = new Graveyard( units );
		updateBeliefs();
	}

	/// <summary>
	/// On the board and not a lake of the current game.
	/// </summary>
	public static bool isAccessibleField( int x, int y ) {
		return x >= 0 && y >= 0 && x < SIZE && y < SIZE && !lakes[x,y];
	}

	public static bool nextTo( int x1, int y1, int x2, int y2 ) {
		return System.Math.Abs( x1-x2 )+System.Math.Abs( y1-y2 ) == 1;
	}

	/// <summary>
	/// {dx, dy} for up, down, right and left.
	/// </summary>
	public static int[][] MoveDirections {
		get { return moveDirections; }
	}

	/// <summary>
	/// The live units, both players.
	/// </summary>
	public List<UnitInfoObject> Units {
		get { return units; }
	}

	public UnitInfoObject getUnit( int x, int y ) {
		if( x < 0 || y < 0 || x >= SIZE || y >= SIZE ) return null;
		return grid[x,y];
	}

	public UnitInfoObject getUnitById( int unitId ) {
		foreach( UnitInfoObject u in units )
			if( u.unitId == unitId ) return u;
		return null;
	}

	public bool hasMoved( UnitInfoObject u ) {
		return moved.Contains( u.unitId );
	}

	/// <summary>
	/// Seen by the opponent in battle.
	/// </summary>
	public bool isKnown( UnitInfoObject u ) {
		return known.Contains( u.unitId );
	}

	/// <summary>
	/// {fromX, fromY, toX, toY, repeat count} of the player's last move, or null.
	/// </summary>
	public int[] lastMove( int player ) {
		return lastMoves[player];
	}

	/// <summary>
	/// How many times in a row this move makes the piece go between the same two squares, given the
	/// player's last move.
	/// </summary>
	public static int repeatCount( int[] last, int fromX, int fromY, int toX, int toY ) {
		if( last != null && fromX == last[2] && fromY == last[3] && toX == last[0] && toY == last[1] )
			return last[4]+1;
		return 1;
	}

	/// <summary>
	/// The squares {x, y} the unit can reach, attacks included, before the back-and-forth rule.
	/// </summary>
	public List<int[]> targets( UnitInfoObject u ) {
		List<int[]> list = new List<int[]>();
		if( u.rank == StrategoConstants.FLAG_RANK || u.rank == StrategoConstants.BOMB_RANK ) return list;
		foreach( int[] d in moveDirections ) {
			int x = u.x+d[0];
			int y = u.y+d[1];
			while( isAccessibleField( x, y ) ) {
				UnitInfoObject other = grid[x,y];
				if( other != null ) {
					if( other.playerId != u.playerId ) list.Add( new int[]{ x, y } );
					break;
				}
				list.Add( new int[]{ x, y } );
				if( u.rank != SCOUT_RANK ) break;
				x += d[0];
				y += d[1];
			}
		}
		return list;
	}

	public bool moveAllowed( UnitInfoObject u, int toX, int toY ) {
		return repeatCount( lastMoves[u.playerId], u.x, u.y, toX, toY ) <= MAX_REPEATED_MOVES;
	}

	public bool hasLegalMove( int player ) {
		foreach( UnitInfoObject u in units ) {
			if( u.playerId != player ) continue;
			foreach( int[] t in targets( u ) )
				if( moveAllowed( u, t[0], t[1] ) ) return true;
		}
		return false;
	}

	/// <summary>
	/// Plays a move that targets allowed: -1 plain move, 0 both lost, 1 mover won, 2 target won.
	/// Both pieces of a battle become known; beliefs follow.
	/// </summary>
	public int doMove( UnitInfoObject u, int toX, int toY, out UnitInfoObject target ) {
		int fromX = u.x;
		int fromY = u.y;
		lastMoves[u.playerId] = new int[]{ fromX, fromY, toX, toY, repeatCount( lastMoves[u.playerId], fromX, fromY, toX, toY ) };
		moved.Add( u.unitId );
		target = grid[toX,toY];
		grid[fromX,fromY] = null;
		int result = -1;
		if( target != null ) {
			result = Move.winner( u.rank, target.rank );
			known.Add( u.unitId );
			known.Add( target.unitId );
			if( result != 1 ) remove( u );
			if( result != 2 ) remove( target );
		}
		if( result == -1 || result == 1 ) {
			grid[toX,toY] = u;
			u.x = toX;
			u.y = toY;
		}
		updateBeliefs();
		return result;
	}

	private void remove( UnitInfoObject u ) {
		units.Remove( u );
		if( grid[u.x,u.y] == u ) grid[u.x,u.y] = null;
		Graveyard.bury( u );
	}

	/// <summary>
	/// The player's belief that the enemy piece at (x, y) has the rank; -1 where no enemy piece is.
	/// </summary>
	public double getProb( int player, int rank, int x, int y ) {
		UnitInfoObject u = getUnit( x, y );
		if( u == null || u.playerId == player ) return -1;
		return u.probs[rank];
	}

	private void updateBeliefs() {
		updateBeliefs( GameConstants.PLAYER_1_ID );
		updateBeliefs( GameConstants.PLAYER_2_ID );
	}

	/// <summary>
	/// The opponent's belief about each of the player's pieces: a known piece is its rank; the
	/// others share the ranks not yet seen, a moved piece only the moving ranks (1 to 10), the
	/// unmoved ones what the moved ones leave over.
	/// </summary>
	private void updateBeliefs( int player ) {
		double[] unseen = new double[Pieces.NUMBER_OF_RANKS];
		List<UnitInfoObject> movedUnknown = new List<UnitInfoObject>();
		List<UnitInfoObject> unmovedUnknown = new List<UnitInfoObject>();
		foreach( UnitInfoObject u in units ) {
			if( u.playerId != player ) continue;
			if( known.Contains( u.unitId ) ) {
				for( int r=0;r<Pieces.NUMBER_OF_RANKS;r++ )
					u.probs[r] = r == u.rank ? 1 : 0;
			} else {
				unseen[u.rank]++;
				if( moved.Contains( u.unitId ) ) movedUnknown.Add( u );
				else unmovedUnknown.Add( u );
			}
		}
		double movingUnseen = 0;
		for( int r=1;r<=10;r++ )
			movingUnseen += unseen[r];
		double[] movedProbs = new double[Pieces.NUMBER_OF_RANKS];
		double[] unmovedProbs = new double[Pieces.NUMBER_OF_RANKS];
		for( int r=0;r<Pieces.NUMBER_OF_RANKS;r++ ) {
			bool moving = r >= 1 && r <= 10;
			movedProbs[r] = moving && movingUnseen > 0 ? unseen[r]/movingUnseen : 0;
			if( unmovedUnknown.Count > 0 )
				unmovedProbs[r] = ( unseen[r]-movedUnknown.Count*movedProbs[r] )/unmovedUnknown.Count;
		}
		foreach( UnitInfoObject u in movedUnknown )
			System.Array.Copy( movedProbs, u.probs, Pieces.NUMBER_OF_RANKS );
		foreach( UnitInfoObject u in unmovedUnknown )
			System.Array.Copy( unmovedProbs, u.probs, Pieces.NUMBER_OF_RANKS );
	}
}
