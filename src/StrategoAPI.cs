using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rules of the game for the level scripts: sets up the board, lists and plays moves, decides
/// battles and the end of a level, keeps what each side believes of the other's pieces, and
/// chooses the computer's moves. Results come back through the events. The first instance becomes
/// Instance and later ones destroy their GameObject.
/// </summary>
public class StrategoAPI : MonoBehaviour {

	public delegate void InitBoardDelegate( bool success, List<UnitInfoObject> unitInfoListPlayer1, List<UnitInfoObject> unitInfoListPlayer2 );
	public delegate void PossibleMovesDelegate( bool success, int player, int unitId, List<GridObject> possibleMoves );
	public delegate void MoveDelegate( bool success, int player, int unitId, int unitRank, int fromX, int fromY, int targetX, int targetY, int result, int targetUnitId, int targetUnitRank );
	public delegate void LevelEndDelegate( string result );

	public InitBoardDelegate OnInitBoard;
	public PossibleMovesDelegate OnPossibleMoves;
	/// <summary>
	/// result: -1 plain move, 0 both lost, 1 mover won, 2 target won; target id and rank are -1 for a
	/// plain move.
	/// </summary>
	public MoveDelegate OnMove;
	/// <summary>
	/// A LevelStates value, raised once per game.
	/// </summary>
	public LevelEndDelegate OnLevelEnd;

	// Score noise for DifficultyLevel 1, 2 and 3.
	private static readonly double[] DIFFICULTY_NOISE = { 15, 5, 0.5 };

	private static StrategoAPI m_Singleton;
	private static bool created = false;

	private StrategoBoard board;
	private bool levelEnded;

	public static StrategoAPI Instance { get { return m_Singleton; } }

	protected void Awake() {
		if( !created ) {
			m_Singleton = this;
			created = true;
		} else {
			Destroy( transform.gameObject );
		}
	}

	/// <summary>
	/// Player 2's setups are written from its own side, so y becomes 9-y unless savedData (saved
	/// units keep their board positions and their probs). A null list gets a random setup of the
	/// army size. Unit ids are renumbered over both lists, player 1 first.
	/// </summary>
	public void InitBoard( int unitAmount, List<GridObject> blockedTiles, List<UnitInfoObject> unitInfoListPlayer1, List<UnitInfoObject> unitInfoListPlayer2, bool savedData ) {
		if( unitInfoListPlayer1 == null ) unitInfoListPlayer1 = RandomSetup( unitAmount, GameConstants.PLAYER_1_ID );
		if( unitInfoListPlayer2 == null ) unitInfoListPlayer2 = RandomSetup( unitAmount, GameConstants.PLAYER_2_ID );

		List<UnitInfoObject> units = new List<UnitInfoObject>();
		foreach( UnitInfoObject u in unitInfoListPlayer1 )
			units.Add( new UnitInfoObject( units.Count, u.rank, u.x, u.y, GameConstants.PLAYER_1_ID, savedData ? u.probs : null ) );
		foreach( UnitInfoObject u in unitInfoListPlayer2 )
			units.Add( new UnitInfoObject( units.Count, u.rank, u.x, savedData ? u.y : 9-u.y, GameConstants.PLAYER_2_ID, savedData ? u.probs : null ) );

		board = new StrategoBoard( blockedTiles, units, savedData );
		levelEnded = false;

		if( OnInitBoard != null ) OnInitBoard( true, GetUnits( GameConstants.PLAYER_1_ID ), GetUnits( GameConstants.PLAYER_2_ID ) );
	}

	private List<UnitInfoObject> RandomSetup( int unitAmount, int player ) {
		string armyType = ArmyTypes.ARMY_40;
		if( unitAmount == 10 ) armyType = ArmyTypes.ARMY_10;
		if( unitAmount == 20 ) armyType = ArmyTypes.ARMY_20;
		ArmySettings army = new ArmySettings( armyType );
		int[] counts = { army.flags, army.spys, army.scouts, army.miners, army.sergeants, army.lieutenants, army.captains, army.majors, army.colonels, army.generals, army.marshals, army.bombs };

		// The flag goes on the back row, the rest on shuffled squares of the four home rows.
		int flagX = UnityEngine.Random.Range( 0, 10 );
		List<int> squares = new List<int>();
		for( int i=0;i<40;i++ )
			if( i != flagX ) squares.Add( i );
		for( int i=squares.Count-1;i>0;i-- ) {
			int j = UnityEngine.Random.Range( 0, i+1 );
			int swap = squares[i];
			squares[i] = squares[j];
			squares[j] = swap;
		}
		List<UnitInfoObject> list = new List<UnitInfoObject>();
		for( int f=0;f<counts[StrategoConstants.FLAG_RANK];f++ )
			list.Add( new UnitInfoObject( list.Count, StrategoConstants.FLAG_RANK, flagX, 0, player ) );
		int next = 0;
		for( int r=1;r<Pieces.NUMBER_OF_RANKS;r++ ) {
			for( int n=0;n<counts[r];n++ ) {
				int square = squares[next++];
				list.Add( new UnitInfoObject( list.Count, r, square%10, square/10, player ) );
			}
		}
		return list;
	}

	/// <summary>
	/// Raises OnPossibleMoves with the unit's moves; a move barred by the back-and-forth rule has
	/// moveAllowed false. The engine's own position of the unit is used.
	/// </summary>
	public void PossibleMoves( int player, int unitId, int x, int y ) {
		List<GridObject> moves = new List<GridObject>();
		UnitInfoObject u = board == null ? null : board.getUnitById( unitId );
		bool success = u != null && u.playerId == player;
		if( success ) {
			foreach( int[] t in board.targets( u ) )
				moves.Add( new GridObject( t[0], t[1], board.moveAllowed( u, t[0], t[1] ) ) );
		}
		if( OnPossibleMoves != null ) OnPossibleMoves( success, player, unitId, moves );
	}

	/// <summary>
	/// Plays the unit's move to (x, y) and raises OnMove. A move that is not legal, or comes after
	/// the level ended, changes nothing and is reported with success false.
	/// </summary>
	public void Move( int player, int unitId, int x, int y ) {
		UnitInfoObject u = board == null ? null : board.getUnitById( unitId );
		if( u == null || u.playerId != player || levelEnded || !IsTarget( u, x, y ) || !board.moveAllowed( u, x, y ) ) {
			if( OnMove != null ) OnMove( false, player, unitId, u == null ? -1 : u.rank, u == null ? -1 : u.x, u == null ? -1 : u.y, x, y, -1, -1, -1 );
			return;
		}
		int fromX = u.x;
		int fromY = u.y;
		UnitInfoObject target;
		int result = board.doMove( u, x, y, out target );
		if( OnMove != null ) OnMove( true, player, unitId, u.rank, fromX, fromY, x, y, result, target == null ? -1 : target.unitId, target == null ? -1 : target.rank );
	}

	private bool IsTarget( UnitInfoObject u, int x, int y ) {
		foreach( int[] t in board.targets( u ) )
			if( t[0] == x && t[1] == y ) return true;
		return false;
	}

	/// <summary>
	/// Decides whether the level ended after the player's move: taking the flag wins; a side left
	/// without a legal move loses; both without one is a tie. OnLevelEnd is raised once.
	/// </summary>
	public void CheckLevelEnd( int result, int targetUnitRank, int player ) {
		if( board == null || levelEnded ) return;
		int other = OtherPlayer( player );
		string state = null;
		if( result == 1 && targetUnitRank == StrategoConstants.FLAG_RANK ) {
			state = WonState( player );
		} else {
			bool playerCanMove = board.hasLegalMove( player );
			bool otherCanMove = board.hasLegalMove( other );
			if( !playerCanMove && !otherCanMove ) state = LevelStates.TIE;
			else if( !otherCanMove ) state = WonState( player );
			else if( !playerCanMove ) state = WonState( other );
		}
		if( state == null ) return;
		levelEnded = true;
		if( OnLevelEnd != null ) OnLevelEnd( state );
	}

	private static int OtherPlayer( int player ) {
		return player == GameConstants.PLAYER_1_ID ? GameConstants.PLAYER_2_ID : GameConstants.PLAYER_1_ID;
	}

	private static string WonState( int player ) {
		return player == GameConstants.PLAYER_1_ID ? LevelStates.PLAYER1_WON : LevelStates.PLAYER2_WON;
	}

	/// <summary>
	/// The player's belief that the enemy piece at (x, y) has the rank; below 0 where there is none.
	/// </summary>
	public float GetProb( int player, int rank, int x, int y ) {
		if( board == null ) return -1;
		return (float)board.getProb( player, rank, x, y );
	}

	public int GetUnitAmountRemaining( int player, int rank ) {
		if( board == null ) return 0;
		return board.Graveyard.remaining( player, rank );
	}

	public int GetUnitsRemaining( int player ) {
		if( board == null ) return 0;
		return board.Graveyard.unitsRemaining( player );
	}

	/// <summary>
	/// Units the player lost in battle since InitBoard.
	/// </summary>
	public int GetUnitsLossed( int player ) {
		if( board == null ) return 0;
		return board.Graveyard.unitsLost( player );
	}

	/// <summary>
	/// Copies of the player's live units: position, rank, id and the opponent's belief (probs).
	/// </summary>
	public List<UnitInfoObject> GetUnits( int playerId ) {
		List<UnitInfoObject> list = new List<UnitInfoObject>();
		if( board == null ) return list;
		foreach( UnitInfoObject u in board.Units )
			if( u.playerId == playerId )
				list.Add( new UnitInfoObject( u.unitId, u.rank, u.x, u.y, u.playerId, (double[])u.probs.Clone() ) );
		return list;
	}

	/// <summary>
	/// Chooses and plays the player's move: each legal move scores its expected battle gain plus the
	/// values of a TacticalDefensePlan for each own piece and a TrapPiecePlan for each enemy piece
	/// that is active; a lower DifficultyLevel adds more noise. The move goes through Move.
	/// </summary>
	public void AiMove( int player ) {
		if( board == null || levelEnded ) return;
		AIStrategoBoard aiBoard = new AIStrategoBoard( board, player );
		List<Plan> plans = new List<Plan>();
		foreach( UnitInfoObject u in board.Units ) {
			AIPiece piece = aiBoard.getPiece( u.x, u.y );
			Plan plan = u.playerId == player ? (Plan)new TacticalDefensePlan( aiBoard, piece ) : new TrapPiecePlan( aiBoard, piece );
			if( plan.Active ) plans.Add( plan );
		}
		double noise = DIFFICULTY_NOISE[GameModel.Instance.DifficultyLevel-1];

		Move best = null;
		double bestScore = double.MinValue;
		double bestGain = 0;
		double[] bestValues = null;
		foreach( UnitInfoObject u in board.Units ) {
			if( u.playerId != player ) continue;
			foreach( int[] t in board.targets( u ) ) {
				if( !board.moveAllowed( u, t[0], t[1] ) ) continue;
				Move m = new Move( u.x, u.y, t[0], t[1], player, u.unitId, false );
				double gain = ExpectedGain( aiBoard, m );
				double[] values = new double[plans.Count];
				double score = gain;
				for( int i=0;i<plans.Count;i++ ) {
					plans[i].EarlyValue = null;
					plans[i].doBeforeMove( m );
					values[i] = plans[i].EarlyValue.HasValue ? plans[i].EarlyValue.Value : plans[i].getMoveValue( m );
					score += values[i];
				}
				score += noise*UnityEngine.Random.value;
				if( score > bestScore ) {
					bestScore = score;
					best = m;
					bestGain = gain;
					bestValues = values;
				}
			}
		}
		if( best == null ) {
			CheckLevelEnd( -1, -1, OtherPlayer( player ) );
			return;
		}
		if( PlanDebug.Instance != null ) {
			PlanDebug.Instance.Clear();
			PlanDebug.Instance.AddText( "move " + best.fromX() + "," + best.fromY() + " > " + best.toX() + "," + best.toY() + " gain " + bestGain.ToString( "0.00" ) );
			for( int i=0;i<plans.Count;i++ )
				if( bestValues[i] != 0 ) PlanDebug.Instance.AddText( plans[i].GetType().Name + " " + bestValues[i].ToString( "0.00" ) );
		}
		Move( player, best.PieceId, best.toX(), best.toY() );
	}

	/// <summary>
	/// Expected profit of the move's battle, weighted by the belief about the target (0 for a plain
	/// move), on the plans' scale (x100).
	/// </summary>
	private double ExpectedGain( AIStrategoBoard aiBoard, Move m ) {
		AIPiece target = aiBoard.getPiece( m.toX(), m.toY() );
		if( target == null ) return 0;
		AIPiece mover = aiBoard.getPiece( m.fromX(), m.fromY() );
		PieceValues values = aiBoard.getPieceValuesForColor( m.Color );
		double gain = 0;
		for( int r=0;r<Pieces.NUMBER_OF_RANKS;r++ )
			if( target.getProb( r ) > 0 ) gain += target.getProb( r )*values.profit( mover.Rank, r, mover.Known, target.Known, true );
		return 100*gain;
	}
}
