/*
 * Scores how a move changes the room a piece has compared with enemies that can beat it. recalc
 * sets the piece's expected value, collects enemies, and stores the starting reachable area and
 * the sorted enemy distances. getMoveValue applies the move to each enemy and recomputes both
 * measures. It rewards a shrinking area or closing enemies, scales the result by pieces left and a
 * success chance, and then undoes the move on each enemy. Active needs at least two enemies and
 * excludes known pieces of rank 2, bombs and flags.
 */
using System;
using System.Collections.Generic;

public class TrapPiecePlan : Plan {

	private AIStrategoBoard board;

	private Graveyard graveyard;

	private readonly AIPiece piece;

	private PieceValues piecevalues;

	private int xPos;
	private int yPos;
	private double value;

	private List<Enemy> enemies;

	private Move move;
	private int startArea;
	private int[] startDistances;

	public TrapPiecePlan( AIStrategoBoard b, AIPiece p ) {
		board = b;
		graveyard = b.MainBoard.Graveyard;
		piece = p;
		recalc();
	}

	public override bool Active {
		get {
			if( xPos < 0 || yPos < 0 ) return false;
			if( enemies.Count < 2 ) return false; // need atleast 2 enemies to consider it
			if( !piece.Known && !piece.hasMoved() ) return false;
			if( piece.Known ) {
				if( piece.Rank == 2 )
					return false;
				else if( piece.Rank == StrategoConstants.BOMB_RANK ) {
					return false;
				} else if( piece.Rank == StrategoConstants.FLAG_RANK ) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Breadth-first search from the piece, expanding only through squares the enemy could enter.
	/// It returns the step count at which the enemy's square is reached, or 20 if it never is.
	/// </summary>
	private int enemyDistance( Enemy e ) {
		int[][] distances = RectangularArrays.ReturnRectangularIntArray( 10, 10 );
		for( int i=0;i<10;i++ )
			for( int j=0;j<10;j++ )
				distances[i][j] = int.MaxValue;

		BoardTraversal traversal = new BoardTraversal();
		distances[xPos][yPos] = 0;
		traversal.addToPositionQueue( xPos, yPos );
		int[] position;
		while( ( position = traversal.NextPosition ) != null ) {
			int x = position[0];
			int y = position[1];
			if( e.X == x && e.Y == y ) {
				return distances[x][y];
			}
			if( enemyAccessibleField( x, y, e ) ) {
				List<int[]> neighbours = traversal.getNeighbours( x, y, true );
				foreach( int[] v in neighbours ) {
					distances[v[0]][v[1]] = distances[x][y]+1;
					traversal.addToPositionQueue( v[0], v[1] );
				}
			}
		}

		return 20;
	}

	/// <summary>
	/// First runs a search from each enemy for its distance to every square, resetting the
	/// traversal between enemies. Then it searches from the piece, counting and expanding only
	/// squares the piece reaches strictly before every enemy. The result starts at 1 and is never
	/// below 1.
	/// </summary>
	private int reachableArea() {

		int[][] distances = RectangularArrays.ReturnRectangularIntArray( 10, 10 );
		int[][][] enemyDistances = RectangularArrays.ReturnRectangularIntArray3( 10, 10, enemies.Count );
		for( int x=0;x<10;x++ )
			for( int y=0;y<10;y++ ) {
				distances[x][y] = int.MaxValue;
				for( int i=0;i<enemies.Count;i++ )
					enemyDistances[x][y][i] = int.MaxValue;
			}


		BoardTraversal traversal = new BoardTraversal();
		// First for each enemy determine the closest squares
		for( int e=0;e<enemies.Count;e++ ) {
			Enemy enemy = enemies[e];
			enemyDistances[enemy.X][enemy.Y][e] = 0;
			traversal.addToPositionQueue( enemy.X, enemy.Y );
			int[] position;
			while( ( position = traversal.NextPosition ) != null ) {
				int x = position[0];
				int y = position[1];
				List<int[]> neighbours = traversal.getNeighbours( x, y, true );
				foreach( int[] v in neighbours ) {
					if( enemyAccessibleField( v[0], v[1], enemy ) ) {
						enemyDistances[v[0]][v[1]][e] = enemyDistances[x][y][e]+1;
						traversal.addToPositionQueue( v[0], v[1] );
					}
				}
			}
			traversal.reset();
		}
		int range = 1;
		distances[xPos][yPos] = 0;
		traversal.reset();
		traversal.addToPositionQueue( xPos, yPos );
		int[] pos;
		while( ( pos = traversal.NextPosition ) != null ) {
			int x = pos[0];
			int y = pos[1];
			int enemyDistance = int.MaxValue;
			for( int i=0;i<enemies.Count;i++ ) {
				enemyDistance = Math.Min( enemyDistances[x][y][i], enemyDistance );
			}
			if( enemyDistance > distances[x][y] ) {
				range++;
				List<int[]> neighbours = traversal.getNeighbours( x, y, true );
				foreach( int[] v in neighbours ) {
					if( board.accessibleFieldForColor( v[0], v[1], piece.Color, move ) ) {
						distances[v[0]][v[1]] = distances[x][y]+1;
						traversal.addToPositionQueue( v[0], v[1] );
					}
				}
			}
		}
		return range;
	}

	private bool enemyAccessibleField( int x, int y, Enemy e ) {
		if( ! StrategoBoard.isAccessibleField( x, y ) )
			return false;
		if( squareProtection( x, y, e ) > 0 )
			return false;
		if( board.getPiece(x,y) == null ) return true;
		if( board.getPiece(x,y).Color != piece.Color )
			return false;
		// The null check matters because the constructor's recalc runs before any move is set.
		if( move != null && !board.getPiece(x,y).hasMoved() ) {
			if( y != move.toY() || x != move.toX() )
				return false;
		}
		return true;
	}

	private double squareProtection( int x, int y, Enemy e ) {
		double max_protection = 0;
		int[][] moveDirections = StrategoBoard.MoveDirections;
		for( int i=0;i<moveDirections.Length;i++ ) {
			int xx = x+moveDirections[i][0];
			int yy = y+moveDirections[i][1];
			AIPiece possibleUnit = board.getPiece( xx, yy );
			if( possibleUnit != null && possibleUnit.Color == piece.Color ) {
				for( int r=0;r<Pieces.NUMBER_OF_RANKS;r++ ) {
					if( possibleUnit.getProb(r) > 0.1 && r!=StrategoConstants.BOMB_RANK ){
						double supportPotential = isFriend( r, possibleUnit.Known, e );
						if( supportPotential > max_protection )
							max_protection = supportPotential;
					}
				}

			}
		}
		// Unlike TacticalDefensePlan, the support value is not halved, and the rank threshold here
		// is 0.1.
		return max_protection;
	}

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
	/// Area is clamped to 2..20 and flipped, and distance is capped at 9. Example: area 5 and
	/// distance 3 give (17 + 8) / 30 ≈ 0.83, so a small area and a close enemy score higher.
	/// </summary>
	private double successChance( double area, double distance ) {
		area = 22 - Math.Min( Math.Max( 2, area ), 20 ); // 2-20
		distance = 11 - Math.Min( distance, 9 );
		return ( area + distance )/30;
	}

	private double isEnemy( AIPiece p ) {
		if( p == null ) return 0.0;
		if( p.Color == piece.Color )
			return 0.0;
		if( p.Rank < 0 || p.Rank == StrategoConstants.BOMB_RANK ) return 0;
		return isEnemy( p.Rank, p.Known );
	}

	/// <summary>
	/// Returns 0 as soon as any plausible rank of this piece (above 0.005) beats the enemy rank.
	/// Otherwise it averages 70% of the profit, and needs at least 0.6 probability behind that
	/// average.
	/// </summary>
	private double isEnemy( int rank, bool known ) {
		double val = 0;
		double divisor = 0;
		if( rank == StrategoConstants.BOMB_RANK || rank == StrategoConstants.SPY_RANK ) return 0;

		for( int i=0;i<Pieces.NUMBER_OF_RANKS;i++ ) {
			if( piece.getProb(i) > 0.005 && Move.winner( rank, i ) != 2 ) {
				double profit = piecevalues.profit( rank, i, known, piece.Known, false );
				val += 0.7*piece.getProb(i)*profit;
				divisor += piece.getProb(i);
			} else if( piece.getProb(i) > 0.005  ) {
				return 0;
			}
		}
		if( divisor < 0.6 )
			return 0;
		return -val/divisor;
	}

	public override void recalc() {
		xPos = yPos = -1;
		int[] v = board.getPiecePosition( piece );
		if( v != null ) {
			xPos = v[1];
			yPos = v[0];
		}
		if( xPos < 0 )
			return;

		enemies = new List<Enemy>();
		piecevalues = board.getPieceValuesForColor( piece.Color );
		value = 0;
		for( int i=0;i<Pieces.NUMBER_OF_RANKS;i++ ) {
			// value is 100 times the piece's expected worth over its rank probabilities.
			value += 100*piece.getProb(i)*piecevalues.getValue( i, true );
		}

		for( int i=0;i<10;i++ ){
			for( int j=0;j<10;j++ ) {
				if( isEnemy(board.getPiece(i,j)) < 0 ) {
					AIPiece p = board.getPiece( i, j );
					if( board.getPiece( i, j ).hasMoved() ) {
						enemies.Add( new Enemy( 100*isEnemy( p ), i, j, true, p.Probs, p.Color, piece.Rank, piecevalues ) );
					} else {
						enemies.Add( new Enemy( 80*isEnemy( p ), i, j, false, p.Probs, p.Color, piece.Rank, piecevalues ) );
					}
				}
			}
		}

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
		startArea = reachableArea();
		startDistances = new int[enemies.Count];
		for( int i=0;i<enemies.Count;i++ ) {
			startDistances[i] = enemyDistance( enemies[i] );
		}
		// Sorting means comparisons are between the nth-nearest distances, not between the same
		// enemies.
		Array.Sort( startDistances );
	}

	protected internal override void doBeforeMove( Move m ) {
		move = m;
		// A move onto this piece's square gets EarlyValue 0.
		if( m.toY() == yPos && m.toX() == xPos ) {
			EarlyValue = 0;
		}
	}

	protected internal override double getMoveValue( Move m ) {

		for( int i=0;i<enemies.Count;i++ ) {
			enemies[i].doMove( m );
		}
		double val = 0;

		int endArea = reachableArea();
		int[] endDistances = new int[enemies.Count];
		for( int i=0;i<enemies.Count;i++ ) {
			endDistances[i] = enemyDistance( enemies[i] );
		}
		Array.Sort( endDistances );

		// startArea is at least 1, so this division is never by zero.
		double areafactor = (double) endArea/(double) startArea;
		if( areafactor < 0.7 ) {
			// Example: areafactor 0.5 with value 60 gives 0.2 * 1.0 * 60 = 12.
			val = 0.2*( 1.5 - areafactor )*value;
		} else if( areafactor > 1.3 ) {
			val = -0.1*areafactor*value;
		} else {
			val = 0.1*( 1 - areafactor )*value;
			// Starting at index 1, the first of the next three nearest distances that shrank adds
			// value/(5(i+1)); if it grew instead, the score drops to 0.
			for( int i = 1;i < 4 && i < endDistances.Length;i++ ) {
				if( endDistances[i] < startDistances[i] ) {
					val += value/(5*( i+1 ));
					break;
				} else if( endDistances[i] > startDistances[i] ) {
					val = 0;
					break;
				}
			}
		}

		// Trapping counts for half while more than 20 moving pieces remain, and for 1.5 times once
		// 5 or fewer remain.
		int piecesLeft = graveyard.movingPiecesLeft( piece.Color );
		if( piecesLeft > 20 ) {
			val *= 0.5;
		} else if( piecesLeft <= 5 ) {
			val *= 1.5;
		}
		for( int i=0;i<enemies.Count;i++ ) {
			enemies[i].undoMove( m );
		}
		// Reads the second-nearest enemy distance, which relies on the two enemies Active
		// requires.
		val = 3 + val*successChance( endArea, endDistances[1] );
		return val;

	}
}
