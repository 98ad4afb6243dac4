/// <summary>
/// The board from one side's view, taken when the computer player starts to choose a move:
/// its own ranks, the enemy's ranks only where seen, and the beliefs of both sides.
/// </summary>
public class AIStrategoBoard {

	public StrategoBoard MainBoard { get; private set; }

	private AIPiece[,] pieces = new AIPiece[StrategoBoard.SIZE,StrategoBoard.SIZE];
	private PieceValues[] pieceValues = new PieceValues[3];

	public AIStrategoBoard( StrategoBoard board, int color ) {
		MainBoard = board;
		foreach( UnitInfoObject u in board.Units ) {
			bool known = board.isKnown( u );
			int rank = u.playerId == color || known ? u.rank : -1;
			pieces[u.x,u.y] = new AIPiece( rank, u.playerId, known, board.hasMoved( u ), u.probs, u.x, u.y );
		}
	}

	/// <summary>
	/// The piece on (x, y); null for an empty square or one off the board.
	/// </summary>
	public AIPiece getPiece( int x, int y ) {
		if( x < 0 || y < 0 || x >= StrategoBoard.SIZE || y >= StrategoBoard.SIZE ) return null;
		return pieces[x,y];
	}

	/// <summary>
	/// {y, x} of the piece, or null when it is not on this board.
	/// </summary>
	public int[] getPiecePosition( AIPiece piece ) {
		if( pieces[piece.X,piece.Y] != piece ) return null;
		return new int[]{ piece.Y, piece.X };
	}

	/// <summary>
	/// A piece of the colour could step onto (x, y) once move is played (move may be null): on the
	/// board, no lake, and not holding a piece of that colour.
	/// </summary>
	public bool accessibleFieldForColor( int x, int y, int color, Move move ) {
		if( !StrategoBoard.isAccessibleField( x, y ) ) return false;
		if( move != null && x == move.toX() && y == move.toY() ) return move.Color != color;
		if( move != null && x == move.fromX() && y == move.fromY() ) return true;
		return pieces[x,y] == null || pieces[x,y].Color != color;
	}

	public PieceValues getPieceValuesForColor( int color ) {
		if( pieceValues[color] == null ) pieceValues[color] = new PieceValues( color, MainBoard );
		return pieceValues[color];
	}

	/// <summary>
	/// The piece at (x, y) can step neither up nor down once move is played.
	/// </summary>
	public bool verticallyTrapped( int x, int y, AIPiece piece, Move move ) {
		return !accessibleFieldForColor( x, y+1, piece.Color, move ) && !accessibleFieldForColor( x, y-1, piece.Color, move );
	}

	/// <summary>
	/// The piece at (x, y) can step neither left nor right once move is played.
	/// </summary>
	public bool horizontallyTrapped( int x, int y, AIPiece piece, Move move ) {
		return !accessibleFieldForColor( x+1, y, piece.Color, move ) && !accessibleFieldForColor( x-1, y, piece.Color, move );
	}

	/// <summary>
	/// After move, the opponent of mine plays his and then both keep going back and forth
	/// between those squares: true when his side is barred by the back-and-forth rule no later than
	/// mine (the side that started repeating first has to break off first).
	/// </summary>
	public bool canWin2SquareRule( Move mine, Move his, Move move ) {
		int[] myLast = MainBoard.lastMove( mine.Color );
		int[] hisLast = MainBoard.lastMove( his.Color );
		if( move != null ) {
			int[] played = { move.fromX(), move.fromY(), move.toX(), move.toY(), 0 };
			if( move.Color == mine.Color ) {
				played[4] = StrategoBoard.repeatCount( myLast, move.fromX(), move.fromY(), move.toX(), move.toY() );
				myLast = played;
			} else {
				played[4] = StrategoBoard.repeatCount( hisLast, move.fromX(), move.fromY(), move.toX(), move.toY() );
				hisLast = played;
			}
		}
		int myCount = StrategoBoard.repeatCount( myLast, mine.fromX(), mine.fromY(), mine.toX(), mine.toY() );
		int hisCount = StrategoBoard.repeatCount( hisLast, his.fromX(), his.fromY(), his.toX(), his.toY() );
		return myCount <= hisCount;
	}
}
