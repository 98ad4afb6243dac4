/// <summary>
/// What each rank is worth to the two sides, given the pieces left, seen from one side (Color).
/// Values are fractions of a marshal-sized piece; the flag is worth most. An unknown piece is
/// worth a little more, as its rank is still hidden.
/// </summary>
public class PieceValues {

	// By rank: flag, spy, scout, miner, sergeant, lieutenant, captain, major, colonel, general,
	// marshal, bomb.
	private static readonly double[] BASE_VALUES = { 2.0, 0.2, 0.05, 0.1, 0.06, 0.08, 0.12, 0.18, 0.27, 0.4, 0.6, 0.1 };
	private const double HIDDEN_BONUS = 0.1;

	public int Color { get; private set; }

	private double[][] values = new double[3][];
	private bool[][] unbeatable = new bool[3][];
	private bool[] unknownUnbeatable = new bool[3];

	public PieceValues( int color, StrategoBoard board ) {
		Color = color;
		Graveyard graveyard = board.Graveyard;
		int[][] knownLeft = { null, new int[Pieces.NUMBER_OF_RANKS], new int[Pieces.NUMBER_OF_RANKS] };
		foreach( UnitInfoObject u in board.Units )
			if( board.isKnown( u ) ) knownLeft[u.playerId][u.rank]++;

		for( int c=1;c<=2;c++ ) {
			int other = 3-c;
			values[c] = new double[Pieces.NUMBER_OF_RANKS];
			unbeatable[c] = new bool[Pieces.NUMBER_OF_RANKS];
			for( int r=0;r<Pieces.NUMBER_OF_RANKS;r++ ) {
				double v = BASE_VALUES[r];
				if( r == StrategoConstants.SPY_RANK && graveyard.remaining( other, StrategoConstants.MARSHAL_RANK ) == 0 )
					v = 0.03;
				// The fewer miners are left while enemy bombs stand, the more each one is worth.
				if( r == StrategoConstants.MINER_RANK && graveyard.remaining( other, StrategoConstants.BOMB_RANK ) > 0 )
					v += 0.2/System.Math.Max( 1, graveyard.remaining( c, r ) );
				if( r >= 1 && r <= 10 ) {
					unbeatable[c][r] = true;
					for( int e=1;e<=10;e++ )
						if( graveyard.remaining( other, e ) > 0 && Move.winner( e, r ) != 2 ) unbeatable[c][r] = false;
					if( unbeatable[c][r] ) {
						v *= 1.5;
						if( graveyard.remaining( c, r ) > knownLeft[c][r] ) unknownUnbeatable[c] = true;
					}
				}
				values[c][r] = v;
			}
		}
	}

	/// <summary>
	/// Worth of an own piece of the rank.
	/// </summary>
	public double getValue( int rank, bool known ) {
		return value( rank, Color, known );
	}

	/// <summary>
	/// Worth of a known piece of the rank to the given side.
	/// </summary>
	public double getValue( int rank, int color ) {
		return values[color][rank];
	}

	/// <summary>
	/// No live moving enemy piece wins or ties when it attacks a piece of this rank and side.
	/// </summary>
	public bool isUnbeatable( int rank, int color ) {
		return unbeatable[color][rank];
	}

	/// <summary>
	/// The side has an unbeatable piece whose rank the opponent has not seen.
	/// </summary>
	public bool hasUnknownUnbeatable( int color ) {
		return unknownUnbeatable[color];
	}

	/// <summary>
	/// Gain for the attacker's side when the attacker rank attacks the defender rank: what the
	/// other side loses minus what it loses itself, a winner that was hidden losing its bonus. The
	/// attacker is of this side when attackerIsOwn, else of the opponent.
	/// </summary>
	public double profit( int attackerRank, int defenderRank, bool attackerKnown, bool defenderKnown, bool attackerIsOwn ) {
		int attackerColor = attackerIsOwn ? Color : 3-Color;
		int defenderColor = 3-attackerColor;
		double attacker = value( attackerRank, attackerColor, attackerKnown );
		double defender = value( defenderRank, defenderColor, defenderKnown );
		switch( Move.winner( attackerRank, defenderRank ) ) {
			case 1:
				return defender-( attacker-values[attackerColor][attackerRank] );
			case 2:
				return -attacker+( defender-values[defenderColor][defenderRank] );
			default:
				return defender-attacker;
		}
	}

	private double value( int rank, int color, bool known ) {
		double v = values[color][rank];
		if( !known && rank >= 1 && rank <= 10 ) v += HIDDEN_BONUS*v;
		return v;
	}
}
