/*
 * Drives whole games through the menus as a player would. Each test resets the menu and saves with
 * ReadyToBattle, enters a battle or quick battle by clicking named menu handlers, lets Bot play
 * turns, and then checks the board, menu texts, saves and the move count. GameHost.Board is a 10
 * by 10 grid indexed [x, y]: IsRank marks a piece whose rank the player sees and "?" one whose
 * rank is hidden. After every start and every turn, the tests wait for Bot.HumanToMove, so
 * assertions run only once the computer has answered. The singletons GameModel, SaveAndLoad and
 * EngineHost carry state from one test to the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Battle and quick battle, and what the player has at hand in a level.</summary>
	public class BattleTests
	{
		/// <summary>The main menu with the tutorial played, the computer on easy and nothing saved.</summary>
		internal static void ReadyToBattle()
		{
			GameHost.MainMenu();
			GameModel.Instance.PlayedTutorial = true;
			GameModel.Instance.DifficultyLevel = 1;
			// Without these resets, a game saved by an earlier test would bring up the resume menu
			// when Battle or Quick battle is clicked, as SavedGame_ResumesWhereItWas_OrStartsNew
			// shows.
			SaveAndLoad.Instance.Reset(SaveKeys.BATTLE_LEVEL);
			SaveAndLoad.Instance.Reset(SaveKeys.QUICK_BATTLE_LEVEL);
			SaveAndLoad.Instance.Reset(SaveKeys.BATTLE_FORMATION);
		}

		/// <summary>Battle, the settings tapped in, then the Battle button.</summary>
		internal static void StartBattle(int terrain, int obstacle, int setup)
		{
			// The level names asserted below show what the indices select: terrain 1 with obstacle
			// 3 loads DESERT_Level_3_0, and terrain 0 with obstacle 0 loads GRASS_Level_0_0. Setup
			// 0 deals the pieces at once, while setup 1 opens the formation menu.
			GameHost.Click("StartMenu", "BattleClicked");
			GameHost.Click("TerrainToggles", "SelectToggle", terrain);
			GameHost.Click("ObstacleItems", "SelectItemOnPress", obstacle);
			GameHost.Click("SetupToggles", "SelectToggle", setup);
			// Unlike StartQuickBattle, this does not wait, so each caller waits for what its setup
			// brings: the first turn, or the formation menu.
			GameHost.Click("BattleSettingsMenuNoDifficulty", "BattleClicked");
		}

		internal static void StartQuickBattle()
		{
			GameHost.Click("StartMenu", "QuickBattleClicked");
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the first turn");
		}

		/// <summary>Pause, then Main menu.</summary>
		internal static void LeaveToMainMenu()
		{
			GameHost.Click("InterfaceManager", "ShowPauseMenu");
			GameHost.Click("PauseMenuNoOfferADraw", "MainMenuClicked");
			// The level name is checked only after 1.5 seconds of waiting, which gives the menu
			// scene time to load.
			GameHost.Wait(1.5f);
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}

		/// <summary>Where every piece stands: player, rank and square.</summary>
		internal static string[] Pieces()
		{
			// Each entry reads player:rank@x,y; for example, 2:10@3,7 is a rank 10 piece of player
			// 2 on square 3,7. Sorting makes two lists comparable whatever order Units returns.
			return GameHost.Units().Select(u => u.infoObject.playerId + ":" + u.infoObject.rank + "@" + u.infoObject.x + "," + u.infoObject.y)
				.OrderBy(s => s).ToArray();
		}

		[Fact]
		public void Battle_RandomSetup_ToTheResult()
		{
			ReadyToBattle();
			StartBattle(1, 3, 0);

			Assert.Equal("DESERT_Level_3_0", Application.loadedLevelName);
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the first turn");
			string[,] board = GameHost.Board();
			// Square i has x = i % 10 and y = i / 10, so i = 0..39 covers rows 0 to 3 and 60..99
			// covers rows 6 to 9. For example, i = 47 is x 7, y 4. The player's pieces must fill
			// the first four rows and the hidden ones the last four.
			Assert.Equal(40, Enumerable.Range(0, 40).Count(i => GameHost.IsRank(board[i % 10, i / 10])));
			Assert.Equal(40, Enumerable.Range(60, 40).Count(i => board[i % 10, i / 10] == "?"));
			Assert.Equal(8, GameHost.Count(board, s => s == "~"));

			// Leaving the app saves the battle; its end removes the save.
			GameHost.PauseAndResume();
			Assert.True(SaveAndLoad.Instance.HasKey(SaveKeys.BATTLE_LEVEL));
			// Because done is the result screen itself, PlayUntil returns when the game ends
			// instead of throwing. Its return value is the number of turns the bot played, which
			// the result screen must report as the total moves.
			int turns = Bot.PlayUntil(() => GameHost.IsOpen("VictoryDefeatMenu"), 600);
			string result = GameHost.Texts("VictoryDefeatMenu");
			Assert.Matches("^(VICTORY|DEFEAT|DRAW) \\|", result);
			Assert.Contains("Total moves | " + turns, result);
			Assert.False(SaveAndLoad.Instance.HasKey(SaveKeys.BATTLE_LEVEL));

			// Battle again replays the level.
			GameHost.Click("VictoryDefeatMenu", "OnRedButtonClicked");
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the new battle");
			// Replaying resets the move count to 0.
			Assert.Equal(0, GameModel.Instance.LevelTotalMoves);
		}

		[Fact]
		public void Battle_ManualFormation_SwapAndReset()
		{
			ReadyToBattle();
			StartBattle(0, 0, 1);

			// Formation 1 ("40_1") on the player's rows, to rearrange before the enemy is set up.
			Assert.Equal("GRASS_Level_0_0", Application.loadedLevelName);
			Assert.True(GameHost.IsOpen("BattleFormationMenu"));
			string[,] board = GameHost.Board();
			Assert.Equal(40, GameHost.Count(board, GameHost.IsRank));
			Assert.Equal(0, GameHost.Count(board, s => s == "?"));
			// Formation 1 starts with a 4 on 0,0 and a 2 on 1,0, which the taps below swap.
			Assert.Equal(new[] { "4", "2" }, new[] { board[0, 0], board[1, 0] });

			GameHost.Tap(0, 0);
			GameHost.Tap(1, 0);
			board = GameHost.Board();
			Assert.Equal(new[] { "2", "4" }, new[] { board[0, 0], board[1, 0] });
			Assert.Equal("Custom", GameHost.Text("BattleFormationMenu", "Menu/FormationToggles/Formation0/Text"));

			// Resetting puts both pieces back and gives the toggle its named label again.
			GameHost.Click("BattleFormationMenu", "ResetFormation");
			board = GameHost.Board();
			Assert.Equal(new[] { "4", "2" }, new[] { board[0, 0], board[1, 0] });
			Assert.Equal("Defensive", GameHost.Text("BattleFormationMenu", "Menu/FormationToggles/Formation0/Text"));

			// Swapped again and taken into battle: the enemy takes the other side, the layout stays.
			GameHost.Tap(0, 0);
			GameHost.Tap(1, 0);
			GameHost.Click("BattleFormationMenu", "BattleClicked");
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the first turn");
			board = GameHost.Board();
			Assert.Equal(new[] { "2", "4" }, new[] { board[0, 0], board[1, 0] });
			// Only after Battle is clicked does the enemy fill its side with 40 hidden pieces.
			Assert.Equal(40, GameHost.Count(board, s => s == "?"));
			Assert.False(GameHost.IsOpen("BattleFormationMenu"));
			Assert.Equal(BattleFormationType.CUSTOM, GameModel.Instance.BattleFormationType);
		}

		[Fact]
		public void QuickBattle_SixteenPiecesOnARandomTerrain()
		{
			ReadyToBattle();
			StartQuickBattle();

			Assert.Matches("^(GRASS|DESERT|SNOW)_QuickBattleLevel_0$", Application.loadedLevelName);
			string[,] board = GameHost.Board();
			Assert.Equal(16, GameHost.Count(board, GameHost.IsRank));
			Assert.Equal(16, GameHost.Count(board, s => s == "?"));
			// The key that shows the enemy's pieces does nothing outside a debug build.
			GameHost.Key("s");
			// EngineHost.IsDebugBuild is false here, because the debug test turns it off in its
			// finally block.
			Assert.Equal(16, GameHost.Count(GameHost.Board(), s => s == "?"));

			string[] before = Pieces();
			Bot.PlayTurn();
			GameHost.RunUntil(Bot.HumanToMove, 10f, "the computer's answer");
			// One turn of the player followed by the computer's answer counts as one move.
			Assert.Equal(1, GameModel.Instance.LevelTotalMoves);
			string[] after = Pieces();
			// Both player 1's and player 2's entries must change, so each side moved or lost a
			// piece in the exchange.
			Assert.NotEqual(before.Where(p => p.StartsWith("1:")), after.Where(p => p.StartsWith("1:")));
			Assert.NotEqual(before.Where(p => p.StartsWith("2:")), after.Where(p => p.StartsWith("2:")));
		}

		[Theory]
		[InlineData("BattleClicked", SaveKeys.BATTLE_LEVEL)]
		[InlineData("QuickBattleClicked", SaveKeys.QUICK_BATTLE_LEVEL)]
		public void SavedGame_ResumesWhereItWas_OrStartsNew(string button, string saveKey)
		{
			ReadyToBattle();
			// StartBattle does not wait for the first turn, while StartQuickBattle does, hence the
			// extra wait in this branch only.
			if (button == "BattleClicked")
			{
				StartBattle(2, 5, 0);
				GameHost.RunUntil(Bot.HumanToMove, 5f, "the first turn");
			}
			else
			{
				StartQuickBattle();
			}
			// The level name and the pieces are recorded after one exchange, to compare with the
			// game after resuming.
			string level = Application.loadedLevelName;
			Bot.PlayTurn();
			GameHost.RunUntil(Bot.HumanToMove, 10f, "the computer's answer");
			string[] played = Pieces();
			// Leaving through the pause menu keeps the save, which is why the resume menu opens on
			// the next click.
			LeaveToMainMenu();

			GameHost.Click("StartMenu", button);
			Assert.Equal("Resume game | You have a game in progress. Do you want to resume it or start a new game? | Continue | New game",
				GameHost.Texts("ResumeGameMenu"));
			GameHost.Click("ResumeGameMenu", "OnResumePressed");
			Assert.Equal(level, Application.loadedLevelName);
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the resumed turn");
			// Resuming restores the exact layout and the single counted move.
			Assert.Equal(played, Pieces());
			Assert.Equal(1, GameModel.Instance.LevelTotalMoves);
			LeaveToMainMenu();

			GameHost.Click("StartMenu", button);
			// New game deletes the save. Battle goes back to its settings menu, while quick battle
			// starts at once with a freshly dealt layout that differs from the saved one.
			GameHost.Click("ResumeGameMenu", "OnNewPressed");
			Assert.False(SaveAndLoad.Instance.HasKey(saveKey));
			if (button == "BattleClicked")
			{
				Assert.True(GameHost.IsOpen("BattleSettingsMenuNoDifficulty"));
			}
			else
			{
				GameHost.RunUntil(Bot.HumanToMove, 5f, "the new quick battle");
				Assert.Equal(0, GameModel.Instance.LevelTotalMoves);
				Assert.NotEqual(played, Pieces());
			}
		}

		[Fact]
		public void PauseMenu_GuidePagesRetryAndResume()
		{
			ReadyToBattle();
			StartQuickBattle();
			Bot.PlayTurn();
			GameHost.RunUntil(Bot.HumanToMove, 10f, "the computer's answer");

			Assert.True(GameHost.Press("PauseButton"));
			Assert.Equal("Pause | Resume | Retry | Options | Guide | Achievements | Main menu", GameHost.Texts("PauseMenuNoOfferADraw"));
			// The menu catches the finger: a turn tapped under it moves nothing.
			Bot.PlayTurn();
			Assert.Equal(1, GameModel.Instance.LevelTotalMoves);
			GameHost.Click("PauseMenuNoOfferADraw", "GuideClicked");
			// Opening the guide closes the pause menu, so the test reopens the pause menu through
			// InterfaceManager afterwards.
			Assert.False(GameHost.IsOpen("PauseMenuNoOfferADraw"));
			Assert.StartsWith("Guide | Capture the enemy flag", GameHost.Texts("GuideMenu"));
			GameHost.Click("GuideMenu", "ShowPage2");
			Assert.StartsWith("Guide | Moving onto an enemy piece", GameHost.Texts("GuideMenu"));
			GameHost.Click("GuideMenu", "ClosePressed");
			Assert.False(GameHost.IsOpen("GuideMenu"));

			GameHost.Click("InterfaceManager", "ShowPauseMenu");
			GameHost.Click("PauseMenuNoOfferADraw", "ClosePressed");
			Assert.False(GameHost.IsOpen("PauseMenuNoOfferADraw"));
			Assert.Equal(1, GameModel.Instance.LevelTotalMoves);

			// Retry starts the level over and reports the time played.
			string level = Application.loadedLevelName;
			// 61 seconds of game time puts the play time into the "1-2min" part of the event line
			// asserted below. Clearing the output first leaves only the retry's event to match.
			GameHost.Wait(61f);
			GameHost.ClearOutput();
			GameHost.Click("InterfaceManager", "ShowPauseMenu");
			GameHost.Click("PauseMenuNoOfferADraw", "RetryClicked");
			Assert.Contains("GA event: Game/QuickBattleMode:Total:End:Retry:1-2min//", GameHost.Output);
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the new start");
			Assert.Equal(level, Application.loadedLevelName);
			Assert.Equal(0, GameModel.Instance.LevelTotalMoves);
			// Retry also removes the quick battle save.
			Assert.False(SaveAndLoad.Instance.HasKey(SaveKeys.QUICK_BATTLE_LEVEL));
		}

		[Fact]
		public void Graveyard_InPortraitAndLandscape_CountsWhatTheAttackScreenShowsLost()
		{
			ReadyToBattle();
			// 768 by 1024 is portrait; the test later swaps the sizes for landscape.
			EngineHost.SetScreenSize(768, 1024);
			StartBattle(0, 0, 0);
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the first turn");

			Assert.True(GameHost.IsOpen("GraveyardButton"));
			GameHost.Click("InterfaceManager", "ShowGaveyardMenu");
			string graveyard = GameHost.Texts("GraveyardMenu");
			// The full text is kept so that it can be compared after a fight.
			Assert.StartsWith("Graveyard | 0/1 | 0/6 | 0/1", graveyard);
			GameHost.Click("GraveyardMenu", "ClosePressed");

			// Turned to landscape the graveyard stands beside the board; back in portrait it is a button again.
			EngineHost.SetScreenSize(1024, 768);
			// Two frames pass, as in Bot.PlayUntil, before the new layout is checked.
			GameHost.Run(2);
			Assert.False(GameHost.IsOpen("GraveyardButton"));
			Assert.True(GameHost.Active("GraveyardLandscapeMenu", "Menu/BackgroundLeft/Grass"));
			// Beside the board, it leaves the board to the finger.
			Bot.PlayTurn();
			GameHost.RunUntil(Bot.HumanToMove, 10f, "the computer's answer");
			EngineHost.SetScreenSize(768, 1024);
			GameHost.Run(2);
			Assert.False(GameHost.IsOpen("GraveyardLandscapeMenu"));
			Assert.True(GameHost.IsOpen("GraveyardButton"));

			// Turns are played until a fight opens the attack screen, with a limit of 100 turns.
			// The two-second wait lets the screen fill its texts.
			Bot.PlayUntil(() => GameHost.IsOpen("AttackAnimation"), 100);
			GameHost.Wait(2f);
			string attack = GameHost.Texts("AttackAnimation");
			Assert.Matches("VS \\| (You win the fight|You lose the fight|Both units are lost)$", attack);
			Assert.Matches("^(FLAG|SPY|SCOUT|MINER|SERGEANT|LIEUTENANT|CAPTAIN|MAJOR|COLONEL|GENERAL|MARSHAL|BOMB) \\|", attack);
			GameHost.RunUntil(() => !GameHost.IsOpen("AttackAnimation"), 3f, "the attack screen to close");

			GameHost.Click("InterfaceManager", "ShowGaveyardMenu");
			// Each outcome the attack screen allows loses at least one piece, so the graveyard
			// text must differ from the one read before the fight.
			Assert.NotEqual(graveyard, GameHost.Texts("GraveyardMenu"));
		}

		[Fact]
		public void DebugBuild_ProbBoardShowsBeliefs_PlanDebugTheComputersPlan()
		{
			// The flag is static, so the finally block turns it off again even when an assertion
			// fails, keeping it from other tests.
			EngineHost.IsDebugBuild = true;
			try
			{
				ReadyToBattle();
				StartQuickBattle();

				// A percentage on each enemy piece; for the marshal they add up to the enemy's marshals.
				ProbSquare[] shown = Object.FindObjectsOfType<ProbSquare>().Where(p => p.text.gameObject.activeSelf).ToArray();
				// The square part after '@' of each player 2 entry must match exactly the squares
				// whose percentage text is shown.
				string[] enemies = Pieces().Where(p => p.StartsWith("2:")).Select(p => p.Split('@')[1]).OrderBy(s => s).ToArray();
				Assert.Equal(enemies, shown.Select(p => p.x + "," + p.y).OrderBy(s => s).ToArray());
				int marshals = Pieces().Count(p => p.StartsWith("2:10@"));
				// The percentages are parsed as integers, and the sum may be up to 10 above or
				// below 100 per enemy marshal; for example, one marshal allows 90 to 110.
				Assert.InRange(shown.Sum(p => int.Parse(p.text.text)), marshals * 100 - 10, marshals * 100 + 10);

				Bot.PlayTurn();
				GameHost.RunUntil(Bot.HumanToMove, 10f, "the computer's answer");
				// After the computer has moved, the PlanDebug text begins with "move ".
				Assert.StartsWith("move ", GameHost.Find("PlanDebug").GetComponent<Text>().text);
			}
			finally
			{
				EngineHost.IsDebugBuild = false;
			}
		}

		[Fact]
		public void Statistics_ShowWhatWasPlayed()
		{
			ReadyToBattle();
			// Together with the resets in ReadyToBattle, this makes the counts below come from
			// this one unfinished game.
			SaveAndLoad.Instance.Reset(SaveKeys.EVENTS);
			StartQuickBattle();
			Bot.PlayTurn();
			GameHost.RunUntil(Bot.HumanToMove, 10f, "the computer's answer");
			LeaveToMainMenu();

			GameHost.Click("StartMenu", "StatisticsClicked");
			string statistics = GameHost.Texts("StatisticsMenu");
			// The game was left through the menu, so no win, loss or draw is counted, only its
			// single move.
			Assert.StartsWith("Statistics | Wins | 0 | Losses | 0 | Draws | 0 | Total battle time | 0:00", statistics);
			Assert.Contains("Missions completed | 0", statistics);
			Assert.Contains("Total moves | 1", statistics);
		}
	}
}
