/*
 * Drives four scenes outside the main modes through GameHost: the tutorial a first game opens, the
 * credits, the AIBattle scene and the analytics example. Each test opens its scene, advances time
 * in 0.05 s frames with Wait, Run or RunUntil, and checks scene names, texts, positions or the
 * output captured since ClearOutput.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The tutorial, the credits, the AIBattle level and the analytics SDK's example.</summary>
	public class ExtraLevelTests
	{
		[Theory]
		[InlineData("BattleClicked")]
		[InlineData("QuickBattleClicked")]
		public void Tutorial_BeforeTheFirstGame_ThenTheModeAskedFor(string button)
		{
			GameHost.MainMenu();
			// Marking the tutorial unplayed and resetting the achievements makes the menu button
			// open the tutorial and lets TUTORIAL_COMPLETED be completed again in this run.
			GameModel.Instance.PlayedTutorial = false;
			AchManager.Instance.ResetAllAchievements();
			GameModel.Instance.DifficultyLevel = 1;
			SaveAndLoad.Instance.Reset(SaveKeys.BATTLE_LEVEL);
			SaveAndLoad.Instance.Reset(SaveKeys.QUICK_BATTLE_LEVEL);

			GameHost.Click("StartMenu", button);
			Assert.Equal("Tutorial_0", Application.loadedLevelName);
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the first turn");
			string[,] board = GameHost.Board();
			// The tutorial board shows 12 own ranks and 12 hidden enemies, with no lake square.
			Assert.Equal(12, GameHost.Count(board, GameHost.IsRank));
			Assert.Equal(12, GameHost.Count(board, s => s == "?"));
			Assert.Equal(0, GameHost.Count(board, s => s == "~"));

			// A lost tutorial offers itself again; a won one shows its banner before going on.
			Bot.PlayUntil(() => AchManager.Instance.AchInfoObjects.First(a => a.id == "TUTORIAL_COMPLETED").completed, 600, 2);
			// Texts returns null while no Achievements object is active, so the ?. and == true
			// keep the wait polling instead of throwing.
			GameHost.RunUntil(() => GameHost.Texts("Achievements")?.Contains("TUTORIAL_COMPLETED") == true, 10f, "the tutorial's banner");
			GameHost.Wait(1f);
			Assert.Equal("Tutorial_0", Application.loadedLevelName);
			// A y of 0, within one decimal place, is the banner lowered; the achievements test in
			// MenuTests sees it back at 250 five seconds after it came down.
			Assert.Equal(0f, GameHost.Find("Achievements").transform.localPosition.y, 1);
			GameHost.Wait(4f);
			if (button == "BattleClicked")
			{
				Assert.Equal("MainMenu", Application.loadedLevelName);
				Assert.True(GameHost.IsOpen("BattleSettingsMenuNoDifficulty"));
			}
			else
			{
				// The quick battle scene may use any of three terrains, so its name is matched by
				// pattern.
				Assert.Matches("^(GRASS|DESERT|SNOW)_QuickBattleLevel_0$", Application.loadedLevelName);
			}
			Assert.True(new JSONObject(PlayerPrefs.GetString(SaveKeys.SETTINGS))["playedTutorial"].b);
			Assert.True(AchManager.Instance.AchInfoObjects.First(a => a.id == "TUTORIAL_COMPLETED").completed);
		}

		[Fact]
		public void Credits_RollThankThePlayerAndReturnToTheMainMenu()
		{
			GameHost.MainMenu();
			GameHost.Click("StartMenu", "SettingsClicked");
			GameHost.Click("OptionsMenu", "CreditsPressed");
			GameHost.Run(2);
			Assert.Equal("Credits", Application.loadedLevelName);
			Assert.Equal("Credits", GameHost.Texts("TextHolder"));
			Assert.True(SoundEngine.Instance.transform.FindChild("Credits").GetComponent<AudioSource>().isPlaying);

			// The text rolls up for half a minute, then the thanks fade in before the menu returns.
			GameHost.Wait(37f);
			Assert.False(GameHost.IsOpen("TextHolder"));
			UnityEngine.UI.Text thanks = GameHost.Find("THANK_YOU_FOR_PLAYING").GetComponent<UnityEngine.UI.Text>();
			Assert.Equal("Thank you for playing!", thanks.text);
			Assert.Equal(1f, thanks.color.a);
			GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu", 10f, "the main menu");
		}

		[Fact]
		public void AIBattle_TwoPiecesAgainstFour_PlayedToTheEnd()
		{
			GameHost.Load("AIBattle");
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the first turn");
			string[,] board = GameHost.Board();
			// Squares are indexed [x, y]: own rank 2 at 1,1 and rank 0 at 8,1, with four hidden
			// enemies; 6 units means no other piece is on the board.
			Assert.Equal(new[] { "2", "0" }, new[] { board[1, 1], board[8, 1] });
			Assert.Equal(new[] { "?", "?", "?", "?" }, new[] { board[1, 8], board[2, 8], board[4, 4], board[5, 4] });
			Assert.Equal(6, GameHost.Units().Count);

			Bot.PlayUntil(() => GameHost.IsOpen("VictoryDefeatMenu"), 200);
			// Only the start of the result text is checked, since any outcome passes; \\| matches
			// the literal separator that Texts puts between texts.
			Assert.Matches("^(VICTORY|DEFEAT|DRAW) \\|", GameHost.Texts("VictoryDefeatMenu"));
		}

		[Fact]
		public void AnalyticsExample_ThePaddleKeepsTheBallUp_BallOnTheFloorEndsTheRound()
		{
			GameHost.Load("GA_Example");
			Assert.Equal(Color.red, GameHost.Find("Floor").GetComponent<Renderer>().material.color);

			// Held still under the falling ball, the paddle sends it back up: the round goes on.
			GameHost.ClearOutput();
			GameHost.Wait(10f);
			Assert.DoesNotContain("Game over", GameHost.Output);
			Assert.True(GameHost.Find("Ball").transform.position.y > -2f);

			// The axis stays pushed right until the finally sets it back to 0, so a failed assert
			// here does not leave it held for later tests.
			EngineHost.SetAxis("Horizontal", 1f);
			try
			{
				GameHost.Wait(1f);
				Assert.True(GameHost.Find("Paddle").transform.position.x > 0.5f);

				// The ball comes back from the ceiling past the paddle, and the floor ends the round.
				GameHost.RunUntil(() => GameHost.Output.Contains("Game over"), 20f, "the ball on the floor");
				GameHost.Run(1);
				Assert.Null(GameHost.Find("Ball"));
				// score 2\d accepts only scores from 20 to 29.
				Assert.Matches("Game over at .*: score 2\\d, best \\d+", GameHost.Output);
			}
			finally
			{
				EngineHost.SetAxis("Horizontal", 0f);
			}
		}
	}
}
