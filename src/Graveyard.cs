using System.Collections.Generic;

/// <summary>
/// Counts, per player and rank, the pieces a game started with and the pieces lost in battle.
/// </summary>
public class Graveyard {

	private int[,] initial = new int[3,Pieces.NUMBER_OF_RANKS];
	private int[,] lost = new int[3,Pieces.NUMBER_OF_RANKS];

	public Graveyard( List<UnitInfoObject> units ) {
		foreach( UnitInfoObject u in units )
			initial[u.playerId,u.rank]++;
	}

	public void bury( UnitInfoObject unit ) {
		lost[unit.playerId,unit.rank]++;
	}

	public int remaining( int color, int rank ) {
		return initial[color,rank]-lost[color,rank];
	}

	public int unitsRemaining( int color ) {
		int count = 0;
		for( int r=0;r<Pieces.NUMBER_OF_RANKS;r++ )
			count += remaining( color, r );
		return count;
	}

	public int unitsLost( int color ) {
		int count = 0;
		for( int r=0;r<Pieces.NUMBER_OF_RANKS;r++ )
			count += lost[color,r];
		return count;
	}

	/// <summary>
	/// Live pieces of ranks 1 to 10.
	/// </summary>
	public int movingPiecesLeft( int color ) {
		int count = 0;
		for( int r=1;r<=10;r++ )
			count += remaining( color, r );
		return count;
	}

	/// <summary>
	/// The opponent's live moving strength over this side's, each piece weighted by its rank: 1 is
	/// even, below 1 this side is ahead, below 0.5 it is far ahead and the game nears its end.
	/// </summary>
	public double getGameState( int color ) {
		int other = color == GameConstants.PLAYER_1_ID ? GameConstants.PLAYER_2_ID : GameConstants.PLAYER_1_ID;
		double own = 0;
		double opponent = 0;
		for( int r=1;r<=10;r++ ) {
			own += r*remaining( color, r );
			opponent += r*remaining( other, r );
		}
		if( own == 0 ) return opponent == 0 ? 1 : 10;
		return opponent/own;
	}
}
