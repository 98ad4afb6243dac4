/// <summary>
/// A piece that threatens or hunts a plan's piece: its threat value, position and rank belief.
/// doMove and undoMove shift it for a move under consideration.
/// </summary>
public class Enemy {

	public int X { get; private set; }
	public int Y { get; private set; }

	/// <summary>
	/// Threat value, zero or negative.
	/// </summary>
	public double Value { get; private set; }

	/// <summary>
	/// True when every rank this enemy may have can lose to the plan's piece, so the enemy cannot be
	/// sure of winning an attack.
	/// </summary>
	public bool UnknownEnemies { get; set; }

	private readonly bool moved;
	private readonly double[] probs;
	private Move shiftedBy;

	/// <summary>
	/// targetRank is the plan piece's rank as the plan knows it (-1 unknown).
	/// </summary>
	public Enemy( double value, int x, int y, bool moved, double[] probs, int color, int targetRank, PieceValues values ) {
		Value = value;
		X = x;
		Y = y;
		this.moved = moved;
		this.probs = probs;
	}

	public double getProb( int rank ) {
		return probs[rank];
	}

	public bool hasMoved() {
		return moved;
	}

	public bool hasUnknownEnemies() {
		return UnknownEnemies;
	}

	/// <summary>
	/// Follows m when m moves this piece.
	/// </summary>
	public void doMove( Move m ) {
		if( m.fromX() == X && m.fromY() == Y ) {
			X = m.toX();
			Y = m.toY();
			shiftedBy = m;
		}
	}

	public void undoMove( Move m ) {
		if( shiftedBy == m ) {
			X = m.fromX();
			Y = m.fromY();
			shiftedBy = null;
		}
	}
}
