/*
 * Runs a quick battle between a human and the AI as a LevelManager subclass. Saving, loading and
 * resetting all go through the QUICK_BATTLE_LEVEL key. StartLevel builds fixed small armies for
 * blue and red. InitPlayers makes player 1 a blue human and player 2 a red AI. When a unit move
 * ends the level, OnUnitMoved records analytics and achievements and shows the end menu; any other
 * state goes to the base class. RetryLevel clears the save before reloading the current scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIBattleManager : LevelManager
{
	public AIBattleManager() : base()
	{
	}

	protected override void SaveLevelData()
	{
		// A level that has already ended is not written to the quick-battle save.
		if (!LevelHasEnded())
		{
			SaveAndLoad.Instance.Save(SaveKeys.QUICK_BATTLE_LEVEL);
		}
	}

	protected override void LoadLevelData()
	{
		SaveAndLoad.Instance.Load(SaveKeys.QUICK_BATTLE_LEVEL);
	}

	protected override void ResetSaveData()
	{
		SaveAndLoad.Instance.Reset(SaveKeys.QUICK_BATTLE_LEVEL);
	}

	protected override void StartLevel()
	{

		GameModel.Instance.SetupIdPlayer1 = "16_1";
		GameModel.Instance.SetupIdPlayer2 = "16_1";
		GameModel.Instance.BattleFormationType = string.Empty;

		ResetLevelEvents();
		// Each row holds three values, passed in order as the second to fourth UnitInfoObject
		// constructor arguments. Blue gets two units and red gets four.
		int[,] blue_units = new int[2, 3] { { 2, 1, 1 }, { 0, 8, 1 } };
		int[,] red_units = new int[4, 3] { { 10, 1, 1 }, { 0, 2, 1 }, { 5, 4, 5 }, { 5, 5, 5 } };
		// Both lists are built with randomFlip off, so units keep their row order.
		OnSetupGeneratedBothPlayers(12, GetUnitInfoList(blue_units, Colors.BLUE, false), GetUnitInfoList(red_units, Colors.RED, false), false);
	}

	private List<UnitInfoObject> GetUnitInfoList(int[,] setup, int player, bool randomFlip = false)
	{
		List<UnitInfoObject> returnList = new List<UnitInfoObject>();
		// Length counts every element of the 2D array, so dividing by the three columns gives the
		// row count; the red 4x3 table gives 4.
		int unitsToAdd = setup.Length / 3;
		// The integer overload of Random.Range excludes its upper bound, so rnd is 0 or 1.
		int rnd = UnityEngine.Random.Range(0,2);
		// The plain row order is used unless a flip is requested and rnd is 1, so a requested flip
		// happens about half the time.
		if( !randomFlip || rnd < 1 ) {
			for( int i=0;i<unitsToAdd;i++ ) {
				returnList.Add( new UnitInfoObject( i, setup[i,0], setup[i,1], setup[i,2], player ));
			}
		} else {
			// Rows are walked in blocks of ten, each block in descending order, and indices at or
			// above the row count are skipped. Four rows give the order 3, 2, 1, 0. Rows past
			// index 39 are never added, and each unit keeps its row index as its first argument.
			for( int i=9;i>= 0;i-- ) {
				if( i < unitsToAdd )
					returnList.Add( new UnitInfoObject( i, setup[i,0], setup[i,1], setup[i,2], player ));
			}
			for( int i=19;i>= 10;i-- ) {
				if( i < unitsToAdd )
					returnList.Add( new UnitInfoObject( i, setup[i,0], setup[i,1], setup[i,2], player ));
			}
			for( int i=29;i>= 20;i-- ) {
				if( i < unitsToAdd )
					returnList.Add( new UnitInfoObject( i, setup[i,0], setup[i,1], setup[i,2], player ));
			}
			for( int i=39;i>= 30;i-- ) {
				if( i < unitsToAdd )
					returnList.Add( new UnitInfoObject( i, setup[i,0], setup[i,1], setup[i,2], player ));
			}
		}
		return returnList;
	}

	protected override void InitPlayers()
	{

		GameModel.Instance.HumanPlayerId = GameConstants.PLAYER_1_ID;
		GameModel.Instance.Player1 = PlayerTypes.HUMAN;
		GameModel.Instance.Player2 = PlayerTypes.AI;

		player1 = new HumanPlayer(Colors.BLUE);
		player2 = new AiPlayer(Colors.RED);
	}

	protected override void OnUnitMoved()
	{
		switch (levelState)
		{
			case LevelStates.PLAYER1_WON:
			case LevelStates.PLAYER2_WON:
			case LevelStates.TIE:
				// && binds tighter than ||, so this means the human's side matches the winning
				// state.
				if (GameModel.Instance.HumanPlayerId == Colors.BLUE && levelState == LevelStates.PLAYER1_WON || GameModel.Instance.HumanPlayerId == Colors.RED && levelState == LevelStates.PLAYER2_WON)
				{
					AchManager.Instance.SetLevelCompleted(levelEndedWithTotalMoves);
					AchManager.Instance.SetQuickLevelCompleted();
					ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Won:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
					ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:End:Won:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
				}
				else if (levelState == LevelStates.TIE)
				{
					ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Tie:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
					ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:End:Tie:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
				}
				else
				{
					ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Loss:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
					ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:End:Loss:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
				}

				interfaceManager.ShowVictoryDefeatMenu(levelState, levelEndedWithTime, levelEndedWithTotalMoves, levelEndedWithUnitsCaptured, levelEndedWithBombsDefused, levelEndedWithHighestRankKilled);
				ResetLevelEvents();
				break;
			default:
				base.OnUnitMoved();
				break;
		}
	}

	protected override void RetryLevel()
	{
		// LevelTime is cast to int, which truncates fractional time before it is formatted.
		ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Retry:" + StrategoUtil.GetAnalyticsTimeString((int)GameModel.Instance.LevelTime));
		ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:End:Retry:" + StrategoUtil.GetAnalyticsTimeString((int)GameModel.Instance.LevelTime));

		// Clearing the quick-battle save first leaves no stored state under that key for the
		// reloaded level to load.
		SaveAndLoad.Instance.Reset(SaveKeys.QUICK_BATTLE_LEVEL);
		LoadLevel(Application.loadedLevelName, false);
	}
}
