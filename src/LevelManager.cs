/*
 * Runs one battle scene as a chain of event handlers. Awake loads saved battle data, creates both
 * players, subscribes to the players, the setup generator, the board, StrategoAPI and the
 * interface, and then starts the level. Generated or saved setups go to StrategoAPI.InitBoard, and
 * its callback sets "inProgress" and activates the turn player. Selecting a unit asks the API for
 * possible moves. A player's move request goes to the API, whose result is tallied, animated on
 * the board and checked for level end. OnUnitMoved then switches turns or, once an end state is
 * set, shows the results. Per-level counters live in GameModel and are copied into public fields
 * when the level ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
LevelState and behaviour table, otherwhise its a mess
Start:
		-levelState = setupUnits
		-layoutSetup true, singleplayer or player1
		-layoutSetup true, player2 (AI)
		
setupUnit:
		-Unit setup created, when done to levelState = initBoard
		-StrategoAPI.InitBoard
		
initBoard:
		-levelState = inProgress
		
inProgress:
		-StrategoAPI.PossibleMoves / ActivePlayer.MoveSelected
		-StrategoAPI.Move
*/

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Both managers are found in Awake before HandleListeners subscribes to their events, so that
	/// order must be kept.
	/// </summary>
	protected BoardManager boardManager;
	protected InterfaceManager interfaceManager;

	protected Player player1;
	protected Player player2;

	/// <summary>
	/// String state machine. It uses "setupUnits", "inProgress", "player1Won", "player2Won" and
	/// "tie", and only the last three count as ended in LevelHasEnded.
	/// </summary>
	protected string levelState = "setupUnits";

	/// <summary>
	/// Flat list of (player id, rank) pairs, filled by HandleMoveResult and read two at a time by
	/// OnUnitMoved. Example: a result-0 clash where player 1's rank 5 meets rank 5 adds [1,5,2,5],
	/// which gives two UnitDefeated calls.
	/// </summary>
	private List<int> _unitDefeaten = new List<int>();
 
	// Level ended events
	public int levelEndedWithTime;
	/// <summary>
	/// These copies are taken at level end, because ResetLevelEvents clears the GameModel counters
	/// right after the result menu is shown.
	/// </summary>
	public int levelEndedWithTotalMoves;
	public int levelEndedWithUnitsCaptured;
	public int levelEndedWithBombsDefused;
	public int levelEndedWithHighestRankKilled;

    /// <summary>
    /// Id of the setup currently placed for the human player. Empty until the first setup arrives.
    /// </summary>
    private string _unitSetupId = string.Empty;
    /// <summary>
    /// Stays true while the placed setup is unchanged. OnUnitSwapped clears it, and while it is
    /// false the board layout is written back under _unitSetupId.
    /// </summary>
    private bool _originalSetup = false;
    private string _battleFormationType;

    private void Awake()
    {
        // Keeps the screen on during the battle. The focus and pause handlers restore the system
        // setting while the app is in the background.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Loads before StartLevel, which checks GameModel for saved unit setups to resume.
		LoadLevelData();

        Debug.Log("LevelManager; Awake; EventManager");
        EventManager.Instance.Activate(true);
        AchManager.Instance.Init();

        // The players must exist before HandleListeners subscribes to their events.
        InitClasses();

		boardManager = FindObjectOfType<BoardManager>();
		boardManager.OrganizeLevel();

		interfaceManager = FindObjectOfType<InterfaceManager>();

		HandleListeners(true);
		StartLevel();
	}

	protected virtual void StartLevelSounds()
	{
		PlayAmbience();
		// The coroutine restarts itself, so one call keeps random ambience going until the
		// object's coroutines stop.
		StartCoroutine("PlayRandomAmbience");

		// Music is silenced during the battle, and only the battle-start cue plays.
		SoundEngine.Instance.SetVolume("Music", 0);
		SoundEngine.Instance.FadeMusic("Music", 0);
		SoundEngine.Instance.PlayAudio("BattleStarts");
	}

	protected virtual void PlayAmbience()
	{
		string name = Application.loadedLevelName;

		// Checks the scene name for "DESERT" first and then "SNOW". Any other scene gets grass
		// ambience.
		if (name.Contains("DESERT"))
		{
			SoundEngine.Instance.PlayAudio("AmbienceDesert");
		}
		else if (name.Contains("SNOW"))
		{
			SoundEngine.Instance.PlayAudio("AmbienceSnow");
		}
		else
		{
			SoundEngine.Instance.PlayAudio("AmbienceGrass");
		}
	}

	protected IEnumerator PlayRandomAmbience()
	{
		// With int arguments, Random.Range excludes the upper bound, so the delay is a whole
		// number from 8 to 17 seconds.
		float randomDelay = Random.Range(8,18);
		
		yield return new WaitForSeconds(randomDelay);

		SoundEngine.Instance.PlayAudio("AmbienceRandom");
		StartCoroutine("PlayRandomAmbience");
	}

	protected virtual void LoadLevelData()
	{
		SaveAndLoad.Instance.Load("SaveKeyBattleLevel");
	}

	/// <summary>
	/// A finished level is never saved, so reopening the scene does not resume a battle that is
	/// already decided.
	/// </summary>
	protected virtual void SaveLevelData()
	{
		if( !LevelHasEnded())
		{
			SaveAndLoad.Instance.Save("SaveKeyBattleLevel");
		}
	}

	protected void ResetLevelEvents()
	{
		GameModel.Instance.LevelTime = 0;
		GameModel.Instance.LevelTotalMoves = 0;
		GameModel.Instance.LevelUnitsCaptured = 0;
		GameModel.Instance.LevelBombsDefused = 0;
		// -1 is below any non-negative rank, so the first capture of a rank of 0 or higher becomes
		// the highest rank killed.
		GameModel.Instance.LevelHighestRankKilled = -1;
	}

    private void OnDisable()
    {
        // Stops every ambience name, including ones this class does not play, so no loop outlives
        // the scene.
        SoundEngine.Instance.StopAudio("AmbienceDesert");
        SoundEngine.Instance.StopAudio("AmbienceSnow");
        SoundEngine.Instance.StopAudio("AmbienceGrass");
        SoundEngine.Instance.StopAudio("AmbienceCity");
        SoundEngine.Instance.StopAudio("AmbienceRandom");
    }

    private void OnDestroy()
    {
	    // Removes exactly the handlers that were added in Awake, so no manager calls back into a
	    // destroyed level.
	    HandleListeners(false);
	}

    private void InitClasses()
    {
        InitPlayers();
    }

    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            // Losing focus saves the battle state so it can be resumed. The pause handler below
            // does the same.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            SaveLevelData();
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            SaveLevelData();
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

	/// <summary>
	/// GameModel.Player1 and Player2 must be HUMAN or AI. Any other value leaves the player null,
	/// and HandleListeners then dereferences it.
	/// </summary>
	protected virtual void InitPlayers()
	{
		switch (GameModel.Instance.Player1)
		{
			case PlayerTypes.HUMAN:
				player1 = new HumanPlayer(GameConstants.PLAYER_1_ID);
				break;
			case PlayerTypes.AI:
				player1 = new AiPlayer(GameConstants.PLAYER_1_ID);
				break;
		}

		switch (GameModel.Instance.Player2)
		{
			case PlayerTypes.HUMAN:
				player2 = new HumanPlayer(GameConstants.PLAYER_2_ID);
				break;
			case PlayerTypes.AI:
				player2 = new AiPlayer(GameConstants.PLAYER_2_ID);
				break;
		}
	}

	/// <summary>
	/// The add branch and the remove branch must list the same subscriptions. A handler added but
	/// not removed would keep this destroyed level alive.
	/// </summary>
	protected virtual void HandleListeners(bool add)
	{
		if( add)
		{
			player1.OnMoveRequest += OnPlayerMoveRequest;
			player2.OnMoveRequest += OnPlayerMoveRequest;

			player1.OnAllowInput += OnPlayerAllowInput;
			player2.OnAllowInput += OnPlayerAllowInput;

			UnitSetupGenerator.Instance.OnSetupGeneratedPlayer1 += OnSetupGeneratedHumanPlayer;
			UnitSetupGenerator.Instance.OnSetupGeneratedBothPlayers += OnSetupGeneratedBothPlayers;

			boardManager.OnUnitMoved += OnUnitMoved;
			boardManager.OnMoveSelected += OnMoveSelected;
			boardManager.OnUnitSelected += OnUnitSelected;
			boardManager.OnUnitSwapped += OnUnitSwapped;

			StrategoAPI.Instance.OnInitBoard += OnInitBoardRequest;
			StrategoAPI.Instance.OnPossibleMoves += OnPossibleMovesRequest;
			StrategoAPI.Instance.OnMove += OnMovesRequest;
			StrategoAPI.Instance.OnLevelEnd += SetLevelResult;

			interfaceManager.OnLoadLevel += LoadLevel;
			interfaceManager.OnStartBattle += StartBattle;
			interfaceManager.OnRetryLevel += RetryLevel;
		}
		else
		{
			player1.OnMoveRequest -= OnPlayerMoveRequest;
			player2.OnMoveRequest -= OnPlayerMoveRequest;

			player1.OnAllowInput -= OnPlayerAllowInput;
			player2.OnAllowInput -= OnPlayerAllowInput;

			UnitSetupGenerator.Instance.OnSetupGeneratedPlayer1 -= OnSetupGeneratedHumanPlayer;
			UnitSetupGenerator.Instance.OnSetupGeneratedBothPlayers -= OnSetupGeneratedBothPlayers;

			boardManager.OnUnitMoved -= OnUnitMoved;
			boardManager.OnMoveSelected -= OnMoveSelected;
			boardManager.OnUnitSelected -= OnUnitSelected;
			boardManager.OnUnitSwapped -= OnUnitSwapped;

			StrategoAPI.Instance.OnInitBoard -= OnInitBoardRequest;
			StrategoAPI.Instance.OnPossibleMoves -= OnPossibleMovesRequest;
			StrategoAPI.Instance.OnMove -= OnMovesRequest;
			StrategoAPI.Instance.OnLevelEnd -= SetLevelResult;

			interfaceManager.OnLoadLevel -= LoadLevel;
			interfaceManager.OnStartBattle -= StartBattle;
			interfaceManager.OnRetryLevel -= RetryLevel;
		}
	}

	protected virtual void StartLevel()
	{
		// Both sides get the same fixed setup id. OnInitBoardRequest later uses these ids to fetch
		// the defined setups it hands to the interface.
		GameModel.Instance.SetupIdPlayer1 = "40_1";
		GameModel.Instance.SetupIdPlayer2 = "40_1";

        ApiManager.AnalyticsAPI.Track("Game:BattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":Start", 1f);
        ApiManager.AnalyticsAPI.Track("Game:BattleMode:Total:Start", 1f);

		// Three start paths. A saved battle with both setups present resumes with unitAmount -1
		// and savedData true, and keeps the model's counters. Manual placement opens the setup
		// menu. Otherwise random setups are generated for both sides.
		if (GameModel.Instance.SavedBattleUnitSetupPlayer1 != null && GameModel.Instance.SavedBattleUnitSetupPlayer2 != null)
		{
			OnSetupGeneratedBothPlayers(-1, GameModel.Instance.SavedBattleUnitSetupPlayer1, GameModel.Instance.SavedBattleUnitSetupPlayer2, true);
		}
		else if (GameModel.Instance.SetupPieceType == SetupPieceTypes.MANUALLY)
		{
			ResetLevelEvents();
			interfaceManager.ShowSetupPieceMenu();
		}
		else
		{
			ResetLevelEvents();
			int unitAmount = (int)GameModel.Instance.UnitAmount;
			UnitSetupGenerator.Instance.GenerateRandomSetupForBothPlayers(unitAmount);
		}
	}

    private void Update()
    {
        // Counts from scene start, setup phase included, until ResetLevelEvents zeroes it.
        GameModel.Instance.LevelTime += Time.deltaTime;
    }

	private Player ActivePlayer
	{
		get
		{
			// Falls back to player2 whenever player1 is not active, even if neither player is
			// active.
			if (player1.IsActive)
				return player1;

			return player2;
		}
	}

	/// <summary>
	/// Records defeated units and updates level counters. Result 0 defeats both units, 1 means the
	/// mover wins and 2 means the target wins. Any other value records no defeats but still counts
	/// a human move. Example: human player 1 attacks a bomb with rank 3 under result 1. That adds
	/// [2, BOMB] and raises captures and bombs defused, but the highest rank stays unchanged
	/// because bombs are excluded.
	/// </summary>
	private void HandleMoveResult(bool success, int player, int unitId, int unitRank, int targetX, int targetY, int result, int targetUnitId, int targetUnitRank)
	{
		// Read once, so all three cases compare against the value from before this move.
		int highestRankKilled = GameModel.Instance.LevelHighestRankKilled;

		switch (result)
		{
			// Both units are defeated
			case 0:

				_unitDefeaten.Add(player);
				_unitDefeaten.Add(unitRank);

				// The opponent's id is derived from the mover's, which assumes exactly two player
				// ids.
				_unitDefeaten.Add(player == GameConstants.PLAYER_1_ID ? GameConstants.PLAYER_2_ID : GameConstants.PLAYER_1_ID);
				_unitDefeaten.Add(targetUnitRank);

				GameModel.Instance.LevelUnitsCaptured++;
				EventManager.Instance.SetEventOccurred("unit_" + unitRank + "_captured", 1, true, true);

				if (unitRank != StrategoConstants.BOMB_RANK && unitRank > highestRankKilled)
				{
					GameModel.Instance.LevelHighestRankKilled = unitRank;
				}

				AchManager.Instance.UnitCaptured(unitId, unitRank, targetUnitRank);
			break;


			// Target player wins
			case 2:

				_unitDefeaten.Add(player);
				_unitDefeaten.Add(unitRank);

				// The mover lost. This only counts as a capture when the mover is not the human,
				// meaning the human's unit defended successfully.
				if (player != GameModel.Instance.HumanPlayerId)
				{
					GameModel.Instance.LevelUnitsCaptured++;
					EventManager.Instance.SetEventOccurred("unit_" + unitRank + "_captured", 1, true, true);

					if (unitRank != StrategoConstants.BOMB_RANK && unitRank > highestRankKilled)
					{
						GameModel.Instance.LevelHighestRankKilled = unitRank;
					}

					AchManager.Instance.UnitCaptured(targetUnitId, targetUnitRank, unitRank);
				}
				else
				{
					AchManager.Instance.UnitLossed(targetUnitId, targetUnitRank, unitRank);
				}
			break;

			// Moving player wins
			case 1:

				_unitDefeaten.Add(player == GameConstants.PLAYER_1_ID ? GameConstants.PLAYER_2_ID : GameConstants.PLAYER_1_ID);
				_unitDefeaten.Add(targetUnitRank);

				// A win by the AI attacker records the defeat for display but changes no human
				// statistics.
				if (player == GameModel.Instance.HumanPlayerId)
				{
					GameModel.Instance.LevelUnitsCaptured++;
					EventManager.Instance.SetEventOccurred("unit_" + targetUnitRank + "_captured", 1, true, true);

					if (targetUnitRank != StrategoConstants.BOMB_RANK && targetUnitRank > highestRankKilled)
					{
						GameModel.Instance.LevelHighestRankKilled = targetUnitRank;
					}

					if ((targetUnitRank == StrategoConstants.MARSHAL_RANK && unitRank == StrategoConstants.SPY_RANK))
					{
						EventManager.Instance.SetEventOccurred(EventTypes.marshal_killes_by_spy, 1, true, true);
					}

					AchManager.Instance.UnitCaptured(unitId, unitRank, targetUnitRank);
				}

				if( (GameModel.Instance.HumanPlayerId == player) && targetUnitRank == StrategoConstants.BOMB_RANK )
				{
					GameModel.Instance.LevelBombsDefused++;
				}

			break;
		}

		// Only the human's moves count toward step events and the level's total moves.
		if (GameModel.Instance.HumanPlayerId == player)
		{
            EventManager.Instance.SetEventOccurred(EventTypes.step_amount, 1, true, true);
			GameModel.Instance.LevelTotalMoves++;
		}
	}

	protected virtual void OnPlayerMoveRequest(PlayerTypes playerType, int player, int unitId = -1, int targetX = -1, int targetY = -1)
	{
		switch (playerType)
		{
			case PlayerTypes.HUMAN:
				// A human request already carries the unit and target, so it goes straight to the
				// API.
				StrategoAPI.Instance.Move(player, unitId, targetX, targetY);
				break;

			case PlayerTypes.AI:
				// The AI move is computed by the API after a 0.1 s delay.
				StartCoroutine("DelayedAiMove", player);
				break;
		}
	}

	private IEnumerator DelayedAiMove(int player)
	{
		yield return new WaitForSeconds(0.1f);
		StrategoAPI.Instance.AiMove(player);
	}

	protected void OnPlayerAllowInput(bool allowIput, int player)
	{
		boardManager.AllowInput(allowIput, player);
	}

	protected virtual void OnSetupGeneratedBothPlayers(int unitAmount, List<UnitInfoObject> unitInfoListPlayer1, List<UnitInfoObject> unitInfoListPlayer2, bool savedData = false)
	{
		// Also called directly from StartLevel with saved setups, which is the only place
		// savedData is true.
		StrategoAPI.Instance.InitBoard(unitAmount, boardManager.GetBlockedTiles(), unitInfoListPlayer1, unitInfoListPlayer2, savedData);
	}

    protected void OnSetupGeneratedHumanPlayer(string unitSetupId, bool originalSetup, List<UnitInfoObject> unitInfoListPlayer)
	{
        // When switching to a different setup after the previous one was changed by swaps, the
        // current board layout is first stored under the previous id. Example: the human is on
        // setup "A", swaps two units and picks "B". The board units are then saved as "A" before B
        // is shown. On the first call the id is empty, so nothing is saved.
        if (_unitSetupId != string.Empty && unitSetupId != _unitSetupId && !_originalSetup)
        {
            var units = boardManager.GetPlayerUnits(GameModel.Instance.HumanPlayerId);
            UnitSetupGenerator.Instance.SetDefinedSetup(_unitSetupId, units);
        }

        _originalSetup = originalSetup;
        _unitSetupId = unitSetupId;

		// Only the human's side of the board is filled during placement.
		if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID)
		{
			boardManager.InitBoard(unitInfoListPlayer, null, originalSetup);
		}
		else
		{
			boardManager.InitBoard(null, unitInfoListPlayer, originalSetup);
		}
	}

	protected virtual void OnUnitMoved()
	{
		// Shows the defeats from the last move, in pairs, once its animation has finished.
		for (int i = 0; i < _unitDefeaten.Count; i = i + 2)
		{
			interfaceManager.UnitDefeated(_unitDefeaten[i], _unitDefeaten[i + 1]);
		}
		_unitDefeaten.Clear();

		switch (levelState)
		{
			case "player1Won":
			case "player2Won":
			case "tie":
			
			// The human won if their id matches the winning side. Any non-tie result that is not a
			// human win is tracked as a loss.
			if ((GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID && levelState == "player1Won") ||
			    (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_2_ID && levelState == "player2Won"))
			{
			    AchManager.Instance.SetLevelCompleted(levelEndedWithTotalMoves);

                ApiManager.AnalyticsAPI.Track("Game:BattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Won:" +
                    StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime), 1f);
                ApiManager.AnalyticsAPI.Track("Game:BattleMode:Total:End:Won:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime), 1f);
			}
			else if (levelState == "tie")
			{
                ApiManager.AnalyticsAPI.Track("Game:BattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Tie:" +
                StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime), 1f);
                ApiManager.AnalyticsAPI.Track("Game:BattleMode:Total:End:Tie:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime), 1f);
			}
			else
			{
                ApiManager.AnalyticsAPI.Track("Game:BattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Loss:" +
                StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime), 1f);
                ApiManager.AnalyticsAPI.Track("Game:BattleMode:Total:End:Loss:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime), 1f);
			}

			// The menu gets the snapshot fields from SetLevelResultEvents, so resetting the model
			// counters right after does not affect it.
			interfaceManager.ShowVictoryDefeatMenu(levelState, levelEndedWithTime, levelEndedWithTotalMoves, levelEndedWithUnitsCaptured, levelEndedWithBombsDefused, levelEndedWithHighestRankKilled);
			ResetLevelEvents();
			break;

		default:
			// The level is still running, so the turn passes to the other player.
			SwitchPlayer(player1.IsActive);
			break;
		}

		_unitDefeaten.Clear();
	}

	protected virtual void SwitchPlayer(bool player1IsActive)
	{
		if (player1IsActive)
		{
			player1.Activate(false);
			player2.Activate(true);
		}
		else
		{
			player1.Activate(true);
			player2.Activate(false);
		}
	}

	protected void OnMoveSelected(int unitId, int targetX, int targetY)
	{
		// MoveSelected will always use Human player since AI is moving through API's
		ActivePlayer.MoveSelected(unitId, targetX, targetY);
	}

	protected virtual void OnUnitSelected(int player, int unitId, int targetX, int targetY)
	{
		StrategoAPI.Instance.PossibleMoves(player, unitId, targetX, targetY);
	}

    /// <summary>
    /// After a manual swap the layout no longer matches its setup id, so it will be written back
    /// when the battle starts or the setup changes.
    /// </summary>
    protected void OnUnitSwapped()
    {
        _originalSetup = false;

        interfaceManager.OnUnitSwapped();
    }

	/// <summary>
	/// The API's reply to InitBoard. The success flag is not checked. It starts the battle by
	/// setting the state, placing both sides, giving the interface the defined and actual setups,
	/// activating the turn player and starting the sounds.
	/// </summary>
	protected void OnInitBoardRequest(bool success,
		List<UnitInfoObject> unitInfoListPlayer1,
		List<UnitInfoObject> unitInfoListPlayer2)
	{
		levelState = "inProgress";
		
        boardManager.InitBoard(unitInfoListPlayer1, unitInfoListPlayer2, true);

        List<UnitInfoObject> defaulUnitInfoListPlayer1 = UnitSetupGenerator.Instance.GetDefinedSetup(GameModel.Instance.SetupIdPlayer1, GameConstants.PLAYER_1_ID);
        List<UnitInfoObject> defaulUnitInfoListPlayer2 = UnitSetupGenerator.Instance.GetDefinedSetup(GameModel.Instance.SetupIdPlayer2, GameConstants.PLAYER_2_ID);

		interfaceManager.InitBoard(defaulUnitInfoListPlayer1, defaulUnitInfoListPlayer2, unitInfoListPlayer1, unitInfoListPlayer2);

		ActivatePlayer();

		StartLevelSounds();
	}

	protected virtual void ActivatePlayer()
	{
		// Only the player whose turn it is gets activated. The other one is not touched here.
		if (GameModel.Instance.TurnPlayerId == GameConstants.PLAYER_1_ID)
		{
			player1.Activate(true);
		}
		else
		{
			player2.Activate(true);
		}
	}

	private void OnPossibleMovesRequest(bool success, int player, int unitId, List<GridObject> possibleMoves)
	{
		boardManager.ShowPossibleMoves(player, unitId, possibleMoves);
	}

	/// <summary>
	/// The move has already been applied by the API. The board animation follows at once for a
	/// human, or after 0.2 s for the AI. The level-end check runs after the animation call in both
	/// cases.
	/// </summary>
	protected virtual void OnMovesRequest(bool success, int player, int unitId, int unitRank, int fromX, int fromY, int targetX, int targetY, int result, int targetUnitId, int targetUnitRank)
	{
		HandleMoveResult(success, player, unitId, unitRank, targetX, targetY, result, targetUnitId, targetUnitRank);

		// The branch depends on ActivePlayer, not on the player argument.
		if (ActivePlayer.PlayerType == PlayerTypes.HUMAN)
		{
			boardManager.MoveUnit(player, unitId, targetX, targetY, result, targetUnitId);

			StrategoAPI.Instance.CheckLevelEnd(result, targetUnitRank, player);
		}
		else if (ActivePlayer.PlayerType == PlayerTypes.AI)
		{
			StartCoroutine(DelayedAiMove(success, player, unitId, targetX, targetY, result, targetUnitId, targetUnitRank));
		}

		// The turn id moves to the opponent right away, before a delayed AI animation has played.
		SetPlayerTurn(player == GameConstants.PLAYER_1_ID ? GameConstants.PLAYER_2_ID : GameConstants.PLAYER_1_ID);
	}

	protected virtual void SetPlayerTurn(int player)
	{
		GameModel.Instance.TurnPlayerId = player;

	}
	
	private IEnumerator DelayedAiMove(bool success, int player, int unitId, int targetX, int targetY, int result, int targetUnitId, int targetUnitRank)
	{
		yield return new WaitForSeconds(0.2f);

		boardManager.MoveUnit(player, unitId, targetX, targetY, result, targetUnitId);
		StrategoAPI.Instance.CheckLevelEnd(result, targetUnitRank, player);
	}

	/// <summary>
	/// Handler for the API's level-end event. It records battle time and count on every call,
	/// whatever the result. Only end states trigger the result snapshot, the save reset and the
	/// LevelEnded hook.
	/// </summary>
	protected void SetLevelResult(string result)
	{
		levelState = result;

		EventManager.Instance.SetEventOccurred(EventTypes.battle_time_total, (int)GameModel.Instance.LevelTime, true, true);
		EventManager.Instance.SetEventOccurred(EventTypes.battle_amount, 1, true, true);

		int bestTime = EventManager.Instance.GetTotalEventAmount(EventTypes.battle_time_fastest);
		// A stored value of 0 means no fastest time yet. Example: with 300 stored and a LevelTime
		// of 245.7, the truncated 245 is lower, so 245 is recorded.
		if(bestTime == 0 || (int)(GameModel.Instance.LevelTime) < bestTime)
		{
            EventManager.Instance.SetEventOccurred(EventTypes.battle_time_fastest, (int)GameModel.Instance.LevelTime, false, true);
		}

		Debug.Log("----------SetLevelResult LevelTime= " + (int)GameModel.Instance.LevelTime);

		if (LevelHasEnded())
		{
			// Save the stats that need to be showed in Victory/Defeat Screen
			SetLevelResultEvents(result);
			ResetSaveData();
			LevelEnded(result);
		}
	}

	/// <summary>
	/// Copies the counters into the public fields and records a per-difficulty win, loss or draw
	/// event from the human's point of view. Example: the human is player 2, the result is
	/// "player1Won" and the difficulty is 3, which gives "loss_diff_3".
	/// </summary>
	private void SetLevelResultEvents(string result)
	{
		levelEndedWithTime = (int)GameModel.Instance.LevelTime;
		levelEndedWithTotalMoves = GameModel.Instance.LevelTotalMoves;
		levelEndedWithUnitsCaptured = GameModel.Instance.LevelUnitsCaptured;
		levelEndedWithBombsDefused = GameModel.Instance.LevelBombsDefused;
		levelEndedWithHighestRankKilled = GameModel.Instance.LevelHighestRankKilled;

		Debug.Log("SetLevelResultEvents " + GameModel.Instance.DifficultyLevel);
		switch (result)
		{
			// Player 1 won
			case "player1Won":
				if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID)
				{
					EventManager.Instance.SetEventOccurred("win_diff_" + GameModel.Instance.DifficultyLevel, 1, true, true);
				}
				else
				{
                    EventManager.Instance.SetEventOccurred("loss_diff_" + GameModel.Instance.DifficultyLevel, 1, true, true);
				}

				break;

			// Player 2 won
			case "player2Won":
				if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_2_ID)
				{
					EventManager.Instance.SetEventOccurred("win_diff_" + GameModel.Instance.DifficultyLevel, 1, true, true);
				}
				else
				{
                    EventManager.Instance.SetEventOccurred("loss_diff_" + GameModel.Instance.DifficultyLevel, 1, true, true);
				}

				break;

			// Tie
			case "tie":
                EventManager.Instance.SetEventOccurred("draw_diff_" + GameModel.Instance.DifficultyLevel, 1, true, true);
				break;
		}
	}

	protected virtual void ResetSaveData()
	{
		SaveAndLoad.Instance.Reset("SaveKeyBattleLevel");
	}

	protected virtual void LevelEnded(string result)
	{
		//Override in game level
	}

	protected bool LevelHasEnded()
	{
		if (levelState == "player1Won" ||
			levelState == "player2Won" ||
			levelState == "tie")
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Records the current scene as the last played and locks the board before any save. It then
	/// shows the loader and loads the target scene asynchronously.
	/// </summary>
	protected virtual void LoadLevel(string levelName, bool save)
	{
        GameModel.Instance.LastPlayedLevelName = Application.loadedLevelName;
        boardManager.LockBoard = true;

		if (save)
		{
			SaveLevelData();
		}

		GameModel.Instance.LevelToLoad = levelName;
		interfaceManager.ShowLoader();

        Application.LoadLevelAsync(levelName);
	}

    /// <summary>
    /// Manual-placement path. It stores the formation choice, writes a changed layout back under
    /// its setup id, and asks the generator for an enemy setup built against the human's placed
    /// units.
    /// </summary>
    protected void StartBattle(string battleFormationType)
    {
        GameModel.Instance.BattleFormationType = battleFormationType;

        var units = boardManager.GetPlayerUnits(GameModel.Instance.HumanPlayerId);

        if (!_originalSetup)
        {
            UnitSetupGenerator.Instance.SetDefinedSetup(_unitSetupId, units);
        }
        // UnitAmount is cast to int, the same way StartLevel does for random setups.
        int unitAmount = (int)GameModel.Instance.UnitAmount;
        UnitSetupGenerator.Instance.GenerateRandomSetupForEnemy(unitAmount, units);
    }

	protected virtual void RetryLevel()
	{
        // The retry is tracked with the elapsed level time, because no end-state snapshot exists
        // yet.
        ApiManager.AnalyticsAPI.Track("Game:BattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Retry:" +
        StrategoUtil.GetAnalyticsTimeString((int)GameModel.Instance.LevelTime), 1f);
        ApiManager.AnalyticsAPI.Track("Game:BattleMode:Total:End:Retry:" + StrategoUtil.GetAnalyticsTimeString((int)GameModel.Instance.LevelTime), 1f);

		// The save is reset, and save is false below, so the retry begins a new battle.
		SaveAndLoad.Instance.Reset("SaveKeyBattleLevel");
		LoadLevel(Application.loadedLevelName, false);
	}
}
