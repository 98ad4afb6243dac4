using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Campaign 1: its map, the stories, winning levels and the credits after the last.</summary>
	public class CampaignTests
	{
		/// <summary>A new campaign 1, started from the main menu, with the tutorial behind the player.</summary>
		private static void NewCampaign()
		{
			GameHost.MainMenu();
			GameModel.Instance.PlayedTutorial = true;
			GameModel.Instance.DifficultyLevel = 1;
			SaveAndLoad.Instance.Reset(SaveKeys.CAMPAIGN_PROGRESS);
			SaveAndLoad.Instance.Reset(SaveKeys.CAMPAIGN_LEVEL);
		}

		private static void TapLevel(int level)
		{
			Assert.True(GameHost.Press(level.ToString()));
			GameHost.Run(4);
		}

		/// <summary>
		/// Plays the open level, after more than a minute of thought, to its end story and closes it,
		/// leaving the result screen; a lost level is retried, as the player would, up to twice.
		/// </summary>
		private static void WinLevel(int maxTurns)
		{
			for (int attempt = 0; ; attempt++)
			{
				GameHost.Wait(61f);
				GameHost.Click("StoryMenu", "ClosePressed");
				Bot.PlayUntil(() => GameHost.IsOpen("StoryMenu"), maxTurns);
				GameHost.Click("StoryMenu", "ClosePressed");
				if (GameHost.Texts("VictoryDefeatMenu").StartsWith("VICTORY") || attempt == 2)
				{
					return;
				}
				GameHost.Click("VictoryDefeatMenu", "OnRedButtonClicked");
				GameHost.Run(4);
			}
		}

		[Fact]
		public void Campaign1_MapAndStories_AWonLevelUnlocksTheNext()
		{
			NewCampaign();
			GameHost.Click("StartMenu", "CampaignClicked");
			Assert.True(GameHost.Active("CampaignMenu", "Menu/Campaign0PlayButton"));
			GameHost.Click("CampaignMenu", "StartCampaign", 0);

			// The map of ten levels, the first one open, under the campaign's opening story.
			Assert.Equal("Campaign_0_0", Application.loadedLevelName);
			Assert.Equal("Mission report | STORY_0_0 | OK", GameHost.Texts("StoryMenu"));
			Assert.True(GameHost.Active("0", "ImageBlue"));
			Assert.True(GameHost.Active("1", "ImageBrown"));
			Assert.True(GameHost.Active("9", "ImageBrown"));
			GameHost.Click("StoryMenu", "ClosePressed");

			// A locked level's button opens nothing.
			TapLevel(1);
			Assert.Equal("Campaign_0_0", Application.loadedLevelName);
			Assert.False(GameHost.IsOpen("StoryMenu"));
			TapLevel(0);
			Assert.Contains("STORY_0_1", GameHost.Texts("StoryMenu"));
			string[,] board = GameHost.Board();
			Assert.Equal(5, GameHost.Count(board, GameHost.IsRank));
			Assert.Equal(5, GameHost.Count(board, s => s == "?"));

			// Won after more than a minute, the level's end reports the time the result screen shows.
			GameHost.ClearOutput();
			WinLevel(200);
			Assert.StartsWith("VICTORY | YOU HAVE WON THE BATTLE!", GameHost.Texts("VictoryDefeatMenu"));
			string[] shown = GameHost.Texts("VictoryDefeatMenu").Split(" | ")[3].Split(':');
			string bucket = StrategoUtil.GetAnalyticsTimeString(int.Parse(shown[0]) * 60 + int.Parse(shown[1]));
			Assert.NotEqual("0-1min", bucket);
			Assert.Contains("GA event: Game/Campaign0:Total:Campaign_0_0_End:Won:" + bucket + "//", GameHost.Output);
			Assert.Equal("NEXT", GameHost.Text("VictoryDefeatMenu", "Menu/VictoryRedButton/Text"));
			GameHost.Click("VictoryDefeatMenu", "OnRedButtonClicked");

			// The map marks level 1 won and opens level 2 with its flag.
			GameHost.Wait(5f);
			Assert.True(GameHost.Active("0", "ImageRed"));
			Assert.True(GameHost.Active("1", "ImageBlue"));
			Assert.True(GameHost.Active("1", "Flag"));
			Assert.False(CampaignModel.Instance.GetCampaignLevelLocked(1));

			TapLevel(1);
			Assert.Equal("Campaign_0_1", Application.loadedLevelName);
			Assert.Contains("STORY_0_4", GameHost.Texts("StoryMenu"));

			// A save made before the last level was added still loads the levels it holds.
			JSONObject older = CampaignModel.Instance.GetCampaignProgressSaveData();
			older.RemoveField("locked_9");
			older.RemoveField("completed_9");
			PlayerPrefs.SetString(SaveKeys.CAMPAIGN_PROGRESS, older.ToString());
			CampaignModel.Instance.SetCampaignLevelLocked(1, true);
			SaveAndLoad.Instance.Load(SaveKeys.CAMPAIGN_PROGRESS);
			Assert.False(CampaignModel.Instance.GetCampaignLevelLocked(1));
			Assert.True(CampaignModel.Instance.GetCampaignLevelLocked(9));
		}

		[Fact]
		public void Campaign1_WinningTheLastLevel_RollsTheCredits()
		{
			NewCampaign();
			// A player who has come as far as the last level.
			CampaignModel.Instance.currCampaignId = 0;
			CampaignModel.Instance.SetCampaignLevelLocked(9, false);
			CampaignModel.Instance.LastPlayedCampaignLevel = 9;

			GameHost.Click("StartMenu", "CampaignClicked");
			Assert.True(GameHost.Active("CampaignMenu", "Menu/Campaign0ContinueButton"));
			GameHost.Click("CampaignMenu", "ContinueCampaign", 0);
			Assert.False(GameHost.IsOpen("StoryMenu"));
			TapLevel(9);
			Assert.Equal("Campaign_0_9", Application.loadedLevelName);

			WinLevel(800);
			Assert.StartsWith("VICTORY", GameHost.Texts("VictoryDefeatMenu"));
			GameHost.Click("VictoryDefeatMenu", "OnRedButtonClicked");
			GameHost.RunUntil(() => Application.loadedLevelName == "Credits", 5f, "the credits");
		}

		[Fact]
		public void CampaignLevel_SavedGame_ResumesFromTheMap_OrStartsNew()
		{
			NewCampaign();
			GameHost.Click("StartMenu", "CampaignClicked");
			GameHost.Click("CampaignMenu", "StartCampaign", 0);
			GameHost.Click("StoryMenu", "ClosePressed");
			TapLevel(0);
			GameHost.Click("StoryMenu", "ClosePressed");
			Bot.PlayTurn();
			GameHost.RunUntil(Bot.HumanToMove, 10f, "the computer's answer");
			string[] played = BattleTests.Pieces();
			BattleTests.LeaveToMainMenu();

			// Continue opens the map; the level played last offers to resume.
			GameHost.Click("StartMenu", "CampaignClicked");
			GameHost.Click("CampaignMenu", "ContinueCampaign", 0);
			TapLevel(0);
			GameHost.Click("ResumeGameMenu", "OnResumePressed");
			GameHost.RunUntil(Bot.HumanToMove, 5f, "the resumed turn");
			Assert.Equal(played, BattleTests.Pieces());
			Assert.False(GameHost.IsOpen("StoryMenu"));
			BattleTests.LeaveToMainMenu();

			GameHost.Click("StartMenu", "CampaignClicked");
			GameHost.Click("CampaignMenu", "ContinueCampaign", 0);
			TapLevel(0);
			GameHost.Click("ResumeGameMenu", "OnNewPressed");
			GameHost.Run(4);
			Assert.Contains("STORY_0_1", GameHost.Texts("StoryMenu"));
			Assert.NotEqual(played, BattleTests.Pieces());
			Assert.Equal(0, GameModel.Instance.LevelTotalMoves);
		}

		[Fact]
		public void Campaign2_LockedUntilBought_KeptOnResetAndRestored()
		{
			GameHost.MainMenu();
			try
			{
				GameHost.Click("StartMenu", "CampaignClicked");
				Assert.True(GameHost.Active("CampaignMenu", "Menu/Campaign1UnlockButton"));
				Assert.Contains("Unlock for 0.99", GameHost.Texts("CampaignMenu"));
				Assert.False(GameHost.Active("CampaignMenu", "Menu/Campaign1PlayButton"));

				// The store answers unpaid: the purchase fails and a restore finds nothing.
				GameHost.ClearOutput();
				GameHost.ExpectError("PurchaseCampaign Failed");
				Assert.True(GameHost.Press("Campaign1UnlockButton"));
				Assert.Contains("Popup: Purchase - The purchase could not be completed.", GameHost.Output);
				Assert.False(GameHost.Press("Campaign1PlayButton"));
				Assert.Equal("MainMenu", Application.loadedLevelName);
				GameHost.Click("CampaignMenu", "ClosePressed");
				GameHost.Click("StartMenu", "SettingsClicked");
				GameHost.Click("OptionsMenu", "RestorePurchasesPressed");
				Assert.False(CampaignModel.Instance.GetCampaignBought(1));

				// Paid, the purchase opens campaign 2 and the main menu stops offering it.
				IOSInAppPurchaseManager.instance.MarkPaidForTest(InAppProduct.CAMPAIGN_1);
				GameHost.Click("StartMenu", "CampaignClicked");
				GameHost.Click("CampaignMenu", "UnlockCampaign1");
				Assert.True(GameHost.Active("CampaignMenu", "Menu/Campaign1PlayButton"));
				Assert.False(GameHost.Active("CampaignMenu", "Menu/Campaign1UnlockButton"));
				Assert.False(GameHost.IsOpen("CampaignUpsell"));
				GameHost.Click("CampaignMenu", "ClosePressed");

				// Resetting the progress keeps the purchase.
				GameHost.Click("StartMenu", "SettingsClicked");
				GameHost.Click("OptionsMenu", "ResetPressed");
				GameHost.Click("ResetProgressMenu", "OnYesPressed");
				Assert.True(CampaignModel.Instance.GetCampaignBought(1));

				// On a phone without the purchase, Restore purchases brings it back.
				PlayerPrefs.DeleteKey("campaign_1");
				GameHost.ClearOutput();
				GameHost.Click("StartMenu", "SettingsClicked");
				GameHost.Click("OptionsMenu", "RestorePurchasesPressed");
				Assert.Contains("Popup: Restore purchases - Your purchases have been restored.", GameHost.Output);
				Assert.True(CampaignModel.Instance.GetCampaignBought(1));

				GameHost.Click("StartMenu", "CampaignClicked");
				Assert.True(GameHost.Press("Campaign1PlayButton"));
				Assert.Equal("Campaign_1_0", Application.loadedLevelName);
				Assert.True(GameHost.Active("0", "ImageBlue"));
				Assert.True(GameHost.Active("14", "ImageBrown"));
			}
			finally
			{
				PlayerPrefs.DeleteKey("campaign_1");
			}
		}
	}
}
