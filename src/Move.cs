/// <summary>
/// One move as the computer player weighs it, and the battle rule.
/// </summary>
public class Move {

	private readonly int fx;
	private readonly int fy;
	private readonly int tx;
	private readonly int ty;

	public int Color { get; private set; }

	public int PieceId { get; private set; }

	public Move( int fromX, int fromY, int toX, int toY, int color, int pieceId, bool hypothetical ) {
		fx = fromX;
		fy = fromY;
		tx = toX;
		ty = toY;
		Color = color;
		PieceId = pieceId;
	}

	public int fromX() { return fx; }

	public int fromY() { return fy; }

	public int toX() { return tx; }

	public int toY() { return ty; }

	/// <summary>
	/// 1 the attacker wins, 2 the defender wins, 0 both are lost. Every attacker takes the flag, only
	/// a miner takes a bomb, a spy beats a marshal only when it attacks; a flag or bomb never wins an
	/// attack since it cannot move.
	/// </summary>
	public static int winner( int attackerRank, int defenderRank ) {
		if( defenderRank == StrategoConstants.FLAG_RANK ) return 1;
		if( attackerRank == StrategoConstants.FLAG_RANK || attackerRank == StrategoConstants.BOMB_RANK ) return 2;
		if( defenderRank == StrategoConstants.BOMB_RANK ) return attackerRank == StrategoConstants.MINER_RANK ? 1 : 2;
		if( attackerRank == StrategoConstants.SPY_RANK && defenderRank == StrategoConstants.MARSHAL_RANK ) return 1;
		if( attackerRank == defenderRank ) return 0;
		return attackerRank > defenderRank ? 1 : 2;
	}
}
