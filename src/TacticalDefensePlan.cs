/*
 * Scores how much danger a move leaves one AI piece in. recalc finds the piece and collects
 * opposing pieces that threaten it as Enemy records, weighting moved enemies by 100 and unmoved
 * ones by 80. doBeforeMove must run before getMoveValue for the same move. It stores the move, may
 * set EarlyValue and return, and sets an attack penalty. If this piece is the one moving, it also
 * shifts xPos/yPos to the destination. getMoveValue then takes the most negative dangerFromEnemy
 * over the enemies and moves the position back.
 */
using System;
using System.Collections.Generic;

public class TacticalDefensePlan : Plan {

	private AIStrategoBoard board;

	private Graveyard graveyard;

	private AIPiece piece;

	private PieceValues piecevalues;

	private int xPos;
	private int yPos;

	private List<Enemy> enemies;

	private AIPiece fromField;
	private AIPiece toField;

	private bool thispiecemoved;
	private double piece_winchance;
	private Move move;

	/// <summary>
	/// Threats further away are scaled by this factor and divided by their distance.
	/// </summary>
	private double distance_weight = 0.8;
	private double attack_penalty;

	public TacticalDefensePlan( AIStrategoBoard b, AIPiece p ){
		board = b;
		graveyard = b.MainBoard.Graveyard;
		piece = p;
		recalc();
	}

	public override bool Active {
		get {
			// The plan only applies to a piece on the board, with enemies, that is either known or
			// has moved.
			if( xPos < 0 || yPos < 0 ) return false;
			if( enemies.Count == 0 ) return false;
			if( !piece.Known && !piece.hasMoved() ) return false;
			return true;
		}
	}

	public virtual bool LaneDefender {
		get {
			// True for an unbeatable piece in rows 2 to 7 that is not in columns 2, 3, 6 or 7.
			if( piecevalues.isUnbeatable(piece.Rank, piece.Color) && yPos >= 2 && yPos < 8 && xPos != 2 && xPos != 3 && xPos != 6 && xPos != 7 ) return true;
			return false;
		}
	}

	private double dangerFromEnemy( Enemy e ) {
		// Dangers are zero or negative. e.Value is negative, and positive friendly protection of
		// the piece's square lessens it; Math.Min keeps protection from turning a threat into a
		// gain.
		if( board.getPiece(e.X,e.Y) == null || board.getPiece(e.X,e.Y).Color == piece.Color ) return 0;
		double enemyvalue = e.Value + squareProtection( xPos, yPos, e );

		// An adjacent enemy gives 90% of its threat.
		if( StrategoBoard.nextTo( e.X, e.Y, xPos, yPos ) ) {
			return Math.Min( 0.9*enemyvalue, 0 );
		}

		// Enemies that have never moved contribute nothing.
		if( e.hasMoved() ) {
			// A piece whose own rank is uncertain (under 0.5) ignores enemies flagged with
			// UnknownEnemies.
			if( piece.getProb(piece.Rank) < 0.5 && e.hasUnknownEnemies())
				return 0;
			int distance = 1;
			// Same row or column: the squares between must be passable, and the threat only counts
			// when the piece cannot sidestep. Example: enemyvalue -50 at distance 2 gives 0.8 *
			// -25 = -20.
			if( e.X == xPos || e.Y == yPos ) { // same lane
				if( !checkFields( xPos, e.X, yPos, e.Y, e ) ) {
					return 0;
				}
				distance = Math.Max( Math.Abs( e.X-xPos ), Math.Abs( e.Y-yPos ) );

				if( distance > 0 && e.X == xPos && !horizontallyTrapped() )
					return 0;
				if( distance > 0 && e.Y == yPos && !board.verticallyTrapped( xPos, yPos, piece, move ) )
					return 0;
				return distance_weight*Math.Min( enemyvalue/distance, 0 );
			}

			int xdistance = Math.Abs( e.X-xPos );
			int ydistance = Math.Abs( e.Y-yPos );

			// The enemy is one column off and the piece cannot move sideways. The threat counts if
			// the piece can't take the square beside it, or fails the two-square rule check, while
			// the enemy can reach the piece's column, with distance 1 plus the row gap.
			if( xdistance == 1 && horizontallyTrapped() ) {
				if( !board.accessibleFieldForColor( e.X, yPos, piece.Color, move ) || !board.canWin2SquareRule( new Move( xPos, yPos, e.X, yPos, move.Color, move.PieceId, true ), new Move( e.X, e.Y, xPos, e.Y, move.Color==Colors.RED?Colors.BLUE : Colors.RED, move.PieceId, true ), move ) ) {
					if( enemyAccessibleField( xPos, e.Y, e ) ) {
						distance = 1+Math.Abs( yPos-e.Y );
						double value = distance_weight*Math.Min( enemyvalue/distance, 0 );
						if( checkFields( xPos, xPos, e.Y, yPos, e ) )
							return value;
					}
				}
			}

			if( ydistance == 1 && board.verticallyTrapped( xPos, yPos, piece, move ) ) {
				if( !board.accessibleFieldForColor( xPos, e.Y, piece.Color, move ) || ! board.canWin2SquareRule( new Move( xPos, yPos, xPos, e.Y, move.Color, move.PieceId, true ), new Move( e.X, e.Y, e.X, yPos, move.Color==Colors.RED?Colors.BLUE : Colors.RED, move.PieceId, true ), move ) ) {
					if( enemyAccessibleField( e.X, yPos, e ) ) {
						distance = 1+Math.Abs( xPos-e.X );
						double value = distance_weight*Math.Min( enemyvalue/distance, 0 );
						if( checkFields( e.X, xPos, yPos, yPos, e ) )
							return value;
					}
				}
			}

			// A piece with more than one open neighbouring square is treated as able to escape.
			int[][] moveDirections = StrategoBoard.MoveDirections;
			int free_adjacent_squares = 0;
			for( int i=0;i<4;i++ ){
				if( board.accessibleFieldForColor( xPos+moveDirections[i][0], yPos+moveDirections[i][1], piece.Color, move ) )
					free_adjacent_squares++;
			}
			if( free_adjacent_squares > 1 )
				return 0;

			// The enemy is two columns away. Integer division picks the middle column, e.g. e.X=4
			// and xPos=6 give 5. The piece's square in that column must be open and unsupported,
			// and the enemy's must be reachable. Distance is 2 plus the row gap.
			if( xdistance == 2 ) {
				int mid_x = ( e.X + xPos )/2;
				int mid_y = e.Y;
				int mid_x2 = mid_x;
				int mid_y2 = yPos;
				distance = 2+Math.Abs( mid_y-mid_y2 );

				if( board.accessibleFieldForColor( mid_x2, mid_y2, piece.Color, move ) && enemyAccessibleField( mid_x, mid_y, e ) && squareProtection( mid_x2, mid_y2, e ) <= 0.001 && checkFields( mid_x, mid_x2, mid_y, mid_y2, e ) )
					return distance_weight*Math.Min( enemyvalue/distance, 0 );
			}

			// Same test with rows and columns swapped.
			if( ydistance == 2 ) {
				int mid_y = ( e.Y + yPos )/2;
				int mid_x = e.X;
				int mid_x2 = xPos;
				int mid_y2 = mid_y;
				distance = 2+Math.Abs( mid_x-mid_x2 );

				if( board.accessibleFieldForColor( mid_x2, mid_y2, piece.Color, move ) && enemyAccessibleField( mid_x, mid_y, e ) && squareProtection( mid_x2, mid_y2, e ) <= 0.001 && checkFields( mid_x, mid_x2, mid_y, mid_y2, e ) )
					return distance_weight*Math.Min( enemyvalue/distance, 0 );
			}
			return 0;
		} else {
			return 0; // its ok to be stationary
		}
	}

	private bool horizontallyTrapped() {
		if( LaneDefender ) return true;
		return board.horizontallyTrapped( xPos, yPos, piece, move );
	}

	/// <summary>
	/// Requires move to be set, so it is only valid after doBeforeMove. An unmoved friendly piece
	/// blocks the enemy unless its square is the move's destination.
	/// </summary>
	private bool enemyAccessibleField( int x, int y, Enemy e ) {
		if( ! StrategoBoard.isAccessibleField( x, y ) )
			return false;
		if( squareProtection( x, y, e ) > 0 )
			return false;
		if( board.getPiece(x,y) == null ) return true;
		if( board.getPiece(x,y).Color != piece.Color )
			return false;
		if( !board.getPiece(x,y).hasMoved() ) {
			if( y != move.toY() || x != move.toX() )
				return false;
		}
		return true;
	}

	/// <summary>
	/// Narrows each span to the squares strictly between its ends, e.g. 2..6 becomes 3..5, while
	/// equal ends stay a single line. The path fails on an inaccessible square, a likely bomb (over
	/// 0.7), an empty square with friendly support, or more than one enemy or unmoved friendly
	/// piece.
	/// </summary>
	private bool checkFields( int xStart, int xEnd, int yStart, int yEnd, Enemy e ) {
		int count = 0;
		if( xStart > xEnd ) {
			int temp = xStart;
			xStart = xEnd+1;
			xEnd = temp-1;
		} else if( xStart < xEnd ) {
			xStart++;
			xEnd--;
		}
		if( yStart > yEnd ) {
			int temp = yStart;
			yStart = yEnd+1;
			yEnd = temp-1;
		} else if( yStart < yEnd ) {
			yStart++;
			yEnd--;
		}
		for( int x = xStart; x<= xEnd; x++ ) {
			for( int y = yStart; y<= yEnd; y++ ) {
				if( !StrategoBoard.isAccessibleField( x, y ) )
					return false;
				AIPiece possibleUnit = board.getPiece( x, y );
				if( possibleUnit != null ) {
					if( possibleUnit.getProb(StrategoConstants.BOMB_RANK) > 0.7 )
						return false;
					if( possibleUnit.Color != piece.Color || !possibleUnit.hasMoved() )
						count++;
				} else {
					if( squareProtection( x, y, e ) > 0 ) {
						return false;
					}
				}
			}
		}
		if( count > 1 )
			return false;
		return true;
	}

	/// <summary>
	/// Takes the best support any friendly neighbour could give against e, over ranks it has above
	/// 0.15 probability, and halves it.
	/// </summary>
	private double squareProtection( int x, int y, Enemy e ) {
		double max_protection = 0;
		int[][] moveDirections = StrategoBoard.MoveDirections;
		for( int i=0;i<moveDirections.Length;i++ ) {
			int xx = x+moveDirections[i][0];
			int yy = y+moveDirections[i][1];
			AIPiece possibleUnit = board.getPiece( xx, yy );
			if( possibleUnit != null && possibleUnit.Color == piece.Color ) {
				for( int r=0;r<Pieces.NUMBER_OF_RANKS;r++ ) {
					if( possibleUnit.getProb(r) > 0.15 && r != StrategoConstants.BOMB_RANK ){
						double supportPotential = isFriend( r, possibleUnit.Known, e );
						if( supportPotential > max_protection )
							max_protection = supportPotential;
					}
				}

			}
		}
		return max_protection/2;
	}

	/// <summary>
	/// Returns 100 times the expected profit of a friend of rank fRank against e's rank
	/// distribution. Rank 0 is skipped because the loop starts at 1.
	/// </summary>
	private double isFriend( int fRank, bool known, Enemy enemy ) {
		if( fRank < 0 || piece.Rank < 0 ) return 0.0;
		if( fRank == StrategoConstants.BOMB_RANK ) return 0.0;
		double profit = 0.0;
		for( int r=1;r<Pieces.NUMBER_OF_RANKS;r++ ) {
			if( enemy.getProb(r) > 0.01 )
				profit += enemy.getProb(r)*piecevalues.profit( fRank, r, known, true, true );
		}
		return 100*profit;
	}

	/// <summary>
	/// Sums the opponent's probabilities for ranks mine beats; an empty target square gives 1.
	/// </summary>
	private double winchance( AIPiece mine, AIPiece his ) {
		if( his == null ) return 1;
		double winchance = 0;
		for( int i=0;i<Pieces.NUMBER_OF_RANKS;i++ ) {
			if( Move.winner( mine.Rank, i ) == 1 )
				winchance += his.getProb( i );

		}
		return winchance;

	}

	/// <summary>
	/// Returns a negative threat value, or 0 for pieces not counted as threats. A weak unknown
	/// piece ignores unknown enemies, and ignores known ones any plausible rank of it beats.
	/// Example: prof 0.5 returns -0.48, which recalc turns into -48 for a moved enemy.
	/// </summary>
	private double isEnemy( AIPiece p ) {
		if( p == null ) return 0.0;
		if( p.Color == piece.Color )
			return 0.0;
		if( ! piece.Known && piecevalues.getValue( piece.Rank, piece.Color ) < 0.15 ) {
			if( ! p.Known ) {
				return 0.0;
			}
			for( int i=1;i<=10;i++ ) {
				if( piece.getProb(i) > 0.05 && Move.winner( p.Rank, i) == 2)
					return 0.0;
			}
		}
		if( p.Known && p.Rank == piece.Rank-1 && Move.winner( piece.Rank, p.Rank ) == 1 ) {
			return 0.0;
		}
		if( p.Known && p.Rank >= 7 && Move.winner( p.Rank, piece.Rank ) == 2 )
			return 0.0;
		double caution = 1/getCautionFactor( piece, p );
		double prof = profit( p, piece, caution );
		if( prof < 0.03 )
			return 0.0;
		return -(prof-0.02);
	}

	/// <summary>
	/// Probability-weighted mean profit over p's ranks 1 to 10, with negative outcomes weighted by
	/// caution. Bomb and flag probability adds to the divisor only, diluting the result.
	/// </summary>
	private double profit( AIPiece p, AIPiece p2, double caution ) {
		double pr = 0;
		double divisor = 0;
		for( int i=1;i<=10;i++ ) { // try all ranks
			if( p.getProb(i) > 0.002 ) {
				double profit = piecevalues.profit( i, p2.Rank, p.Known, p2.Known, false );// calculate profit = losses-wins
				if( profit < 0 ) {
					pr += caution*p.getProb(i)*profit;
					divisor += caution*p.getProb(i);
				} else {
					pr += p.getProb(i)*profit;
					divisor += p.getProb(i);
				}
			}
		}
		divisor += p.getProb(StrategoConstants.BOMB_RANK) + p.getProb(StrategoConstants.FLAG_RANK);
		if( divisor < 0.000001 ) return 0;
		return pr/divisor;
	}

	/// <summary>
	/// Later rules override earlier ones: base 20, then 0.2, 1, 3 or 40. The factor is then divided
	/// by 3 or by 2 depending on game state, and tripled when p2 has moved and its side still has
	/// an unknown unbeatable piece. Callers use its inverse.
	/// </summary>
	private double getCautionFactor( AIPiece p, AIPiece p2 ) {
		double gameState = graveyard.getGameState( piece.Color ); // <0.5 signifies end game, <1 huge advantage in graveyard
		bool m1MarshalLeft = piecevalues.isUnbeatable( p.Rank, p.Color );
		double factor = 20;
		if( piecevalues.getValue( p.Rank, true ) <= 0.1 ) factor = 0.2;
		if( piecevalues.getValue( p.Rank, true ) <= 0.4 && p.Rank < 7 ) factor = 1.0;
		if( p.Rank == StrategoConstants.MINER_RANK && !p2.hasMoved() ) factor = 3;
		if( m1MarshalLeft && !p2.hasMoved() ) factor = 40;

		if( ( gameState < 0.7 || gameState > 1.2 ) && !m1MarshalLeft && !p2.hasMoved() ) {
			factor = factor/3;
		} else if( gameState < 0.5 ) factor = factor/2;
		if( p2.hasMoved() && piecevalues.hasUnknownUnbeatable( p2.Color )) factor *= 3;
		return factor;
	}

	public override void recalc() {
		xPos = yPos = -1;
		// The position comes back as row then column, so index 1 is x and index 0 is y.
		int[] v = board.getPiecePosition( piece );
		if( v != null ) {
			xPos = v[1];
			yPos = v[0];
		}
		if( xPos < 0 )
			return;

		enemies = new List<Enemy>();
		// A rank of -1 leaves the enemy list empty, which makes Active false.
		if( piece.Rank == -1 )
			return;
		piecevalues = board.getPieceValuesForColor( piece.Color );

		int[] unknownRanks = new int[Pieces.NUMBER_OF_RANKS];

		for( int i=0;i<10;i++ ){
			for( int j=0;j<10;j++ ) {
				if( isEnemy(board.getPiece(i,j)) < 0 ) {
					AIPiece p = board.getPiece( i, j );
					if( p.hasMoved() ) {
						enemies.Add( new Enemy( 100*isEnemy( p ), i, j, true, p.Probs, p.Color, piece.Rank, piecevalues ) );
					}
					else {
						enemies.Add( new Enemy( 80*isEnemy( p ), i, j, false, p.Probs, p.Color, piece.Rank, piecevalues ) );
					}
				} else if( board.getPiece(i,j) != null ) {
					AIPiece p = board.getPiece( i, j );
					if( p.Color == piece.Color && p.Rank >= 0 && p.getProb(p.Rank) < 0.5 ) {
						unknownRanks[p.Rank]++;
					}
				}
			}
		}
		// UnknownEnemies stays true only if every rank the enemy plausibly has (above 0.02) is
		// beaten by some non-bomb rank this piece plausibly has (above 0.05).
		for( int i=0;i<enemies.Count;i++ ) {
			enemies[i].UnknownEnemies = true;
			for( int k=0;k<Pieces.NUMBER_OF_RANKS;k++ ) {
				if( enemies[i].getProb(k) > 0.02  ) {
					bool fits = false;
					for( int p=0;p<Pieces.NUMBER_OF_RANKS;p++ ) {
						if( piece.getProb(p) > 0.05 && p != StrategoConstants.BOMB_RANK && Move.winner( k, p ) == 2 ) {
							fits = true;
						}
					}
					if( !fits ) {
						enemies[i].UnknownEnemies = false;
					}
				}
			}
		}
	}

	protected internal override void doBeforeMove( Move m ) {
		move = m;
		// A move of another piece leaves this one in place: getMoveValue scores the danger there.
		if( m.fromX() == xPos && m.fromY() == yPos && piece.Rank == StrategoConstants.SPY_RANK ) {
			AIPiece target = board.getPiece( m.toX(), m.toY() );
			if( target != null && target.Rank == StrategoConstants.MARSHAL_RANK ) {
				EarlyValue = 0;
				return;
			}
		}
		attack_penalty = 0;
		// e.Value is negative, so attacking an enemy adds a penalty of 30% of its threat.
		if( m.fromX() == xPos && m.fromY() == yPos ) { // This piece is moving, calculate penalty
			bool vtrapped = board.verticallyTrapped( xPos, yPos, piece, move );
			bool htrapped = horizontallyTrapped();
			for( int i=0;i<enemies.Count;i++ ) {
				Enemy e = enemies[i];
				if( e.X == m.toX() && e.Y == m.toY() ) {
					attack_penalty = 0.3*e.Value;
				} else {
					// A piece that has not moved yet, with an enemy within two squares along a
					// line it cannot escape from, gets EarlyValue of 80% of that threat.
					if( !piece.hasMoved() && e.X == xPos && Math.Abs( e.Y - yPos ) <= 2 && htrapped ) {
						EarlyValue = 0.8*e.Value;
						return;
					}
					if( !piece.hasMoved() && e.Y == yPos && Math.Abs( e.X - xPos ) <= 2 && vtrapped ) {
						EarlyValue = 0.8*e.Value;
						return;
					}
				}
			}

		}
		thispiecemoved = false;

		piece_winchance = 1;
		// The position moves to the destination so dangerFromEnemy judges the new square;
		// getMoveValue moves it back.
		if( m.fromX() == xPos && m.fromY() == yPos ) {
			xPos = m.toX();
			yPos = m.toY();
			// Chance of winning a battle on the destination square; 1 for a plain move.
			fromField = piece;
			toField = board.getPiece( m.toX(), m.toY() );
			piece_winchance = winchance( fromField, toField );
			thispiecemoved = true;
		}
	}

	protected internal override double getMoveValue( Move m ) {

		double worst_danger = 0;

		for( int i=0;i<enemies.Count;i++ ) {
			// The enemy this piece is attacking is left out, since the win chance covers that
			// fight.
			if( ! thispiecemoved || enemies[i].X != m.toX() || enemies[i].Y != m.toY() ) {
				double danger = dangerFromEnemy( enemies[i] );
				if( danger < worst_danger ) worst_danger = danger;
			}
		}
		if( thispiecemoved ) {
			xPos = m.fromX();
			yPos = m.fromY();
		}
		// Example: win chance 0.6, worst danger -40 and penalty -6 give -30.
		return piece_winchance*worst_danger+attack_penalty;
	}

}
