/*
 * Checks the main menu and what it opens without entering a level: animated buttons and music, the
 * quit dialog, the multiplayer upsell, analytics events and achievements. Each test starts from
 * GameHost.MainMenu, acts through Click, Key or PauseAndResume, and checks object state or the
 * printed output since the last ClearOutput; tests that switch a host flag restore it in a finally
 * block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The main menu and what its buttons open outside the levels.</summary>
	public class MenuTests
	{
		[Fact]
		public void MainMenu_AnimatesInItsButtonsAndFadesInTheMusic()
		{
			GameHost.MainMenu();

			// Texts joins the enabled, non-empty texts under StartMenu in child order, so this
			// pins both the labels and their order.
			Assert.Equal("Campaign | Battle | Quick battle | Statistics | Achievements | Options", GameHost.Texts("StartMenu"));
			// Full logo alpha and unit scale are the end states of the menu's entry animation,
			// reached within MainMenu's 1.5 s wait.
			Assert.Equal(1f, GameHost.Find("Logo").GetComponent<Image>().color.a);
			Assert.Equal(Vector3.one, GameHost.Find("SettingsButton").transform.localScale);
			Assert.True(GameHost.Active("StartMenu", "Menu/DifficultyButton/Star" + GameModel.Instance.DifficultyLevel));
			// Campaign 2 is not bought, so its upsell shows.
			Assert.True(GameHost.IsOpen("CampaignUpsell"));

			AudioSource music = GameHost.Find("Music").GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			// 0.5 within two decimal places is the volume the fade-in has reached.
			Assert.Equal(0.5f, music.volume, 2);
		}

		[Fact]
		public void CloseGameDialog_NoKeepsPlaying_YesSavesAndQuits()
		{
			GameHost.MainMenu();
			GameHost.Click("StartMenu", "CloseClicked");
			Assert.Equal("Quit game | Do you want to quit the game? | Yes | No", GameHost.Texts("CloseGameMenu"));
			GameHost.Click("CloseGameMenu", "OnNoPressed");
			Assert.False(GameHost.IsOpen("CloseGameMenu"));

			// The phone's back key asks the same.
			GameHost.Key("escape");
			Assert.True(GameHost.IsOpen("CloseGameMenu"));
			// Deleting the settings key first lets the next asserts prove that Yes writes the
			// settings before quitting.
			PlayerPrefs.DeleteKey(SaveKeys.SETTINGS);
			GameHost.ClearOutput();
			GameHost.Click("CloseGameMenu", "OnYesPressed");
			Assert.True(PlayerPrefs.HasKey(SaveKeys.SETTINGS));
			Assert.Contains("GA event: Flow/MainMenu:Quit//1", GameHost.Output);
			// Application.Quit must be the last thing printed, after the analytics event.
			Assert.EndsWith("Application.Quit", GameHost.Output.Trim());
		}

		[Fact]
		public void MultiplayerUpsell_SlidesIn_AndOpensTheStorePage()
		{
			GameHost.MainMenu();
			GameHost.Wait(0.5f);
			// With MainMenu's 1.5 s this is 2 s after opening; an x of 0 is the slid-in position.
			Assert.Equal(0f, GameHost.Find("UpsellMultiplayer").transform.localPosition.x);

			GameHost.ClearOutput();
			GameHost.Click("MainMenu", "UpsellMultiplayerClicked");
			Assert.Contains("GA event: SingleplayerUpsellClicked//", GameHost.Output);
			Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.multiplayer.premium", GameHost.Output);
		}

		[Fact]
		public void Analytics_TrackScreensAndEvents()
		{
			GameHost.Start();
			// Start runs only once per test run, so launch events are read from AllOutput, which
			// ClearOutput does not trim.
			Assert.Contains("GA session start", GameHost.AllOutput);
			Assert.Contains("GA screen: EntryScene", GameHost.AllOutput);
			Assert.Contains("GA event: App/Launch/", GameHost.AllOutput);

			GameHost.ClearOutput();
			GameHost.MainMenu();
			GameHost.Click("StartMenu", "StatisticsClicked");
			GameHost.PauseAndResume();
			Assert.Contains("GA event: Flow/MainMenu:Show//1", GameHost.Output);
			Assert.Contains("GA event: Flow/MainMenu:Statistics//1", GameHost.Output);
			Assert.Contains("GA screen: Main Menu Scene", GameHost.Output);

			BattleTests.ReadyToBattle();
			GameHost.ClearOutput();
			BattleTests.StartQuickBattle();
			GameHost.PauseAndResume();
			Assert.Contains("GA event: Flow/MainMenu:QuickBattle//1", GameHost.Output);
			Assert.Contains("GA event: Game/QuickBattleMode:Easy:Start//1", GameHost.Output);
			Assert.Contains("GA screen: Quick Battle Scene", GameHost.Output);
		}

		[Fact]
		public void Achievements_ProgressBannerPlatformSync_AndUnavailable()
		{
			GameHost.MainMenu();
			AchManager.Instance.ResetAllAchievements();
			AchInfoObject battlesWon = AchManager.Instance.AchInfoObjects.First(a => a.id == "BATTLES_WON");

			// The keys that grant progress do nothing outside a debug build.
			GameHost.Key("q");
			Assert.Equal(0, battlesWon.currentAmount);

			// Progress reaches the platform, whose list the Achievements button shows.
			EngineHost.IsDebugBuild = true;
			try
			{
				GameHost.Key("q");
				GameHost.ClearOutput();
				GameHost.Click("StartMenu", "AchievementsClicked");
				Assert.Contains("BATTLES_WON: 1 steps", GameHost.Output);

				// Completing it brings the banner down, which goes up again after a few seconds.
				for (int i = 0; i < 9; i++)
				{
					GameHost.Key("q");
				}
			}
			finally
			{
				EngineHost.IsDebugBuild = false;
			}
			Assert.True(battlesWon.completed);
			GameHost.Wait(1.5f);
			// The banner is down at y 0 after 1.5 s and back up at 250 after 5 s in all.
			Assert.Equal(0f, GameHost.Find("Achievements").transform.localPosition.y, 1);
			Assert.Contains("BATTLES_WON", GameHost.Texts("Achievements"));
			GameHost.Wait(3.5f);
			Assert.Equal(250f, GameHost.Find("Achievements").transform.localPosition.y, 1);

			// Back in the app, what another phone completed is taken over and what the platform lost is sent again.
			SocialPlatform.ResetAll();
			SocialPlatform.ReportCompleted("SPY_KILLS_SPY");
			GameHost.PauseAndResume();
			Assert.True(AchManager.Instance.AchInfoObjects.First(a => a.id == "SPY_KILLS_SPY").completed);
			GameHost.ClearOutput();
			GameHost.Click("StartMenu", "AchievementsClicked");
			Assert.Contains("BATTLES_WON: completed", GameHost.Output);

			SocialPlatform.IsSignedIn = false;
			try
			{
				GameHost.Click("StartMenu", "AchievementsClicked");
				Assert.Equal("Achievements unavailable | Sign in to Google Play Games to see your achievements. | OK", GameHost.Texts("DefaultMenu"));
			}
			finally
			{
				SocialPlatform.IsSignedIn = true;
			}
		}
	}
}
