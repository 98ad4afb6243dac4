using UnityEngine;
using System.Collections;

/// <summary>
/// The tutorial level: the human (player 1, red) plays tutorial_red_0 against the computer's
/// tutorial_blue_0, both at the squares they are written on. A win marks the tutorial played and
/// goes on to the level the player asked for before it.
/// </summary>
public class TutorialManager : LevelManager
{
	protected override void LoadLevelData()
	{
		// The tutorial has no save slot; nothing of a saved battle is carried in. This also starts
		// player 1's turn and the level's counters afresh.
		GameModel.Instance.ResetValues();
	}

	protected override void SaveLevelData()
	{
		// Nothing to save: the tutorial always starts over.
	}

	protected override void ResetSaveData()
	{
		// No slot of its own, and the battle slot belongs to the battle mode.
	}

	protected override void InitPlayers()
	{
		GameModel.Instance.HumanPlayerId = GameConstants.PLAYER_1_ID;
		GameModel.Instance.Player1 = PlayerTypes.HUMAN;
		GameModel.Instance.Player2 = PlayerTypes.AI;
		base.InitPlayers();
	}

	protected override void StartLevel()
	{
		GameModel.Instance.SetupIdPlayer1 = "tutorial_red_0";
		GameModel.Instance.SetupIdPlayer2 = "tutorial_blue_0";
		GameModel.Instance.BattleFormationType = string.Empty;

		// Both layouts are already in board squares (blue faces red from rows 7 and 8), so they
		// are placed as they are instead of being turned to player 2's side.
		OnSetupGeneratedBothPlayers(-1,
			UnitSetupGenerator.Instance.GetDefinedSetup(GameModel.Instance.SetupIdPlayer1, GameConstants.PLAYER_1_ID),
			UnitSetupGenerator.Instance.GetDefinedSetup(GameModel.Instance.SetupIdPlayer2, GameConstants.PLAYER_2_ID),
			true);
	}

	protected override void OnUnitMoved()
	{
		if (LevelHasEnded())
		{
			if ((GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID && levelState == LevelStates.PLAYER1_WON) ||
				(GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_2_ID && levelState == LevelStates.PLAYER2_WON))
			{
				GameModel.Instance.PlayedTutorial = true;
				AchManager.Instance.SetTutorialCompleted();
				SaveAndLoad.Instance.Save(SaveKeys.SETTINGS);

				StartCoroutine(LoadLevelAfterBanner());
			}
			else
			{
				// A loss or a draw offers the tutorial again (red) or the main menu (blue).
				interfaceManager.ShowVictoryDefeatMenu(levelState, levelEndedWithTime, levelEndedWithTotalMoves, levelEndedWithUnitsCaptured, levelEndedWithBombsDefused, levelEndedWithHighestRankKilled);
			}
			ResetLevelEvents();
		}
		else
		{
			base.OnUnitMoved();
		}
	}

	protected override void RetryLevel()
	{
		LoadLevel(Application.loadedLevelName, false);
	}

	private IEnumerator LoadLevelAfterBanner()
	{
		// The achievement banners (AchNotification) belong to this scene, so they are shown first.
		AchNotification banner = FindObjectOfType<AchNotification>();
		while (banner.Showing)
		{
			yield return null;
		}
		LoadLevel(GameModel.Instance.LevelToLoadAfterTutorial, false);
	}
}
