/*
 * Runs a quick battle of a human as player one against an AI, saved under the quick-battle key.
 * StartLevel either restores both saved unit setups or asks the generator for new random ones of
 * 16 units. OnUnitMoved intercepts the win, loss and tie states to update achievements, send
 * analytics by difficulty and time, and show the result menu, passing every other state to the
 * base level manager. Retry clears the save and reloads the current scene.
 */
using UnityEngine;

public class QuickBattleManager : LevelManager {

	protected override void SaveLevelData() {
		// Only an unfinished battle is saved, so a finished one leaves no entry for MainMenu to
		// offer as Resume.
		if (!LevelHasEnded ()) {
			SaveAndLoad.Instance.Save(SaveKeys.QUICK_BATTLE_LEVEL);
		}
	}

	protected override void LoadLevelData() {
		SaveAndLoad.Instance.Load (SaveKeys.QUICK_BATTLE_LEVEL);
	}

	protected override void ResetSaveData() {
		SaveAndLoad.Instance.Reset (SaveKeys.QUICK_BATTLE_LEVEL);
	}

	protected override void StartLevel() {
        // Both players get the same setup id and no named formation.
        GameModel.Instance.SetupIdPlayer1 = "16_1";
        GameModel.Instance.SetupIdPlayer2 = "16_1";
        GameModel.Instance.BattleFormationType = string.Empty;

        // Two events per start, one for the difficulty and one total across difficulties; the end
        // events below follow the same pattern.
        ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":Start");
        ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:Start");

		// Both saved setups must be present to reuse them; if either is null, level events are
		// reset and new random setups of 16 units are generated.
		if (GameModel.Instance.SavedBattleUnitSetupPlayer1 != null && GameModel.Instance.SavedBattleUnitSetupPlayer2 != null) {
			OnSetupGeneratedBothPlayers (-1, GameModel.Instance.SavedBattleUnitSetupPlayer1, GameModel.Instance.SavedBattleUnitSetupPlayer2, true);
		} else {
			ResetLevelEvents ();
			UnitSetupGenerator.Instance.GenerateRandomSetupForBothPlayers (16);
		}
	}

	protected override void InitPlayers() {
		GameModel.Instance.HumanPlayerId = GameConstants.PLAYER_1_ID;
		GameModel.Instance.Player1 = PlayerTypes.HUMAN;
		GameModel.Instance.Player2 = PlayerTypes.AI;
		player1 = new HumanPlayer(GameConstants.PLAYER_1_ID);
		player2 = new AiPlayer(GameConstants.PLAYER_2_ID);
	}

	protected override void OnUnitMoved() {
		switch (levelState) {
		case "player1Won":
		case "player2Won":
		case "tie":
			// The winner is compared with whichever id the human holds; a tie falls to the second
			// branch and any other end state counts as a loss.
			if ((GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID && levelState == "player1Won") || (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_2_ID && levelState == "player2Won")) {
				// Achievements are updated only on a human win.
				AchManager.Instance.SetLevelCompleted (levelEndedWithTotalMoves);
				AchManager.Instance.SetQuickLevelCompleted ();

				ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Won:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
				ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:End:Won:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
			} else if (levelState == "tie") {
				ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Tie:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
				ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:End:Tie:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
			} else {
				ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Loss:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
				ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:End:Loss:" + StrategoUtil.GetAnalyticsTimeString(levelEndedWithTime));
			}

			interfaceManager.ShowVictoryDefeatMenu (levelState, levelEndedWithTime, levelEndedWithTotalMoves, levelEndedWithUnitsCaptured, levelEndedWithBombsDefused, levelEndedWithHighestRankKilled);	

			ResetLevelEvents ();
			break;
		default:
			base.OnUnitMoved();
			break;
		}
	}

	protected override void RetryLevel() {
		// LevelTime is truncated to an int before it is turned into the time string.
		ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:" + StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Retry:" + StrategoUtil.GetAnalyticsTimeString((int)GameModel.Instance.LevelTime));
		ApiManager.AnalyticsAPI.Track("Game:QuickBattleMode:Total:End:Retry:" + StrategoUtil.GetAnalyticsTimeString((int)GameModel.Instance.LevelTime));

		// The save is cleared before reloading, so the reloaded scene finds no saved setups to
		// resume.
		SaveAndLoad.Instance.Reset(SaveKeys.QUICK_BATTLE_LEVEL);
		LoadLevel (Application.loadedLevelName, false);
	}
}
