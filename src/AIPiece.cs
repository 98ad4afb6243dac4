/// <summary>
/// A piece as one side sees it. An own piece carries its rank and the enemy's belief about it;
/// an enemy piece carries this side's belief, and its rank only once known (-1 before).
/// </summary>
public class AIPiece {

	public int Rank { get; private set; }

	public int Color { get; private set; }

	/// <summary>
	/// Seen by the opponent in battle.
	/// </summary>
	public bool Known { get; private set; }

	/// <summary>
	/// Chance of each rank, indexed by rank.
	/// </summary>
	public double[] Probs { get; private set; }

	internal int X { get; private set; }
	internal int Y { get; private set; }

	private readonly bool moved;

	public AIPiece( int rank, int color, bool known, bool moved, double[] probs, int x, int y ) {
		Rank = rank;
		Color = color;
		Known = known;
		this.moved = moved;
		Probs = probs;
		X = x;
		Y = y;
	}

	public bool hasMoved() {
		return moved;
	}

	public double getProb( int rank ) {
		return Probs[rank];
	}
}
