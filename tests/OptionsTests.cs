/*
 * Drives the options screen through GameHost clicks, then checks the results in GameModel, the
 * music's AudioSource, the start menu's difficulty stars, the saved PlayerPrefs and, inside a
 * level, the reloaded units. The first two tests begin and end with DefaultSettings so that the
 * values they expect at the start hold. Within each test the order matters: changes are made in
 * the menu, and only after Close, Resume or Reset is pressed is the outcome checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The options screen, from the main menu and from a level's pause menu.</summary>
	public class OptionsTests
	{
		/// <summary>
		/// Sets the starting values the assertions rely on; difficulty 2 is why the start menu
		/// shows Star2 after the changes are rolled back.
		/// </summary>
		private static void DefaultSettings()
		{
			GameModel.Instance.MuteSFX = false;
			GameModel.Instance.MuteMusic = false;
			GameModel.Instance.TenIsHighestRank = true;
			GameModel.Instance.UnitStyle = UnitStyles.DEFAULT;
			GameModel.Instance.DifficultyLevel = 2;
		}

		[Fact]
		public void Options_CloseRollsEveryChangeBack_OkSavesThem()
		{
			GameHost.MainMenu();
			DefaultSettings();
			GameHost.Click("StartMenu", "SettingsClicked");
			Assert.Contains("v1.0.0", GameHost.Texts("OptionsMenu"));

			GameHost.Click("OptionsMenu", "SoundButtonsPressed", false);
			GameHost.Click("OptionsMenu", "MusicButtonsPressed", false);
			GameHost.Click("NumberingToggles", "SelectToggle", 1);
			// The toggle index is one below the difficulty level. Index 2 shows Star3, and index 0
			// shows Star1 and saves difficultyLevel 1.
			GameHost.Click("DifficultyToggles", "SelectToggle", 2);
			GameHost.Click("UnitStyleToggles", "SelectToggle", 1);
			// Changes take effect while the menu is still open, before any close or resume.
			Assert.True(GameHost.Find("Music").GetComponent<AudioSource>().mute);
			Assert.True(GameHost.Active("StartMenu", "Menu/DifficultyButton/Star3"));

			// Closing rolls back every change: the music plays again, Star2 returns and the model
			// keeps its defaults.
			GameHost.Click("OptionsMenu", "ClosePressed");
			Assert.False(GameHost.IsOpen("OptionsMenu"));
			Assert.False(GameHost.Find("Music").GetComponent<AudioSource>().mute);
			Assert.True(GameHost.Active("StartMenu", "Menu/DifficultyButton/Star2"));
			Assert.False(GameModel.Instance.MuteSFX);
			Assert.True(GameModel.Instance.TenIsHighestRank);
			Assert.Equal(UnitStyles.DEFAULT, GameModel.Instance.UnitStyle);

			GameHost.Click("StartMenu", "SettingsClicked");
			GameHost.Click("OptionsMenu", "MusicButtonsPressed", false);
			GameHost.Click("DifficultyToggles", "SelectToggle", 0);
			// Resume keeps the changes and writes them to the SETTINGS entry as JSON.
			GameHost.Click("OptionsMenu", "ResumePressed");
			Assert.False(GameHost.IsOpen("OptionsMenu"));
			Assert.True(GameHost.Find("Music").GetComponent<AudioSource>().mute);
			Assert.True(GameHost.Active("StartMenu", "Menu/DifficultyButton/Star1"));
			JSONObject saved = new JSONObject(PlayerPrefs.GetString(SaveKeys.SETTINGS));
			Assert.True(saved["muteMusic"].b);
			Assert.Equal(1, (int)saved["difficultyLevel"].n);
			// Restores the defaults so that later tests start from the same values.
			DefaultSettings();
		}

		[Fact]
		public void Options_InALevel_UnitStyleAndNumberingReloadIt()
		{
			BattleTests.ReadyToBattle();
			DefaultSettings();
			BattleTests.StartQuickBattle();
			// The level name and the pieces are captured before the change, so the reload can be
			// compared against the same battle.
			string level = Application.loadedLevelName;
			string[] pieces = BattleTests.Pieces();
			try
			{
				GameHost.Click("InterfaceManager", "ShowPauseMenu");
				GameHost.Click("PauseMenuNoOfferADraw", "OptionsClicked");
				GameHost.Click("UnitStyleToggles", "SelectToggle", 1);
				GameHost.Click("NumberingToggles", "SelectToggle", 1);
				GameHost.Click("OptionsMenuIngame", "ResumePressed");

				// The same battle, reloaded in the classic style with one as the highest rank.
				GameHost.RunUntil(Bot.HumanToMove, 5f, "the reloaded level");
				Assert.Equal(level, Application.loadedLevelName);
				Assert.Equal(pieces, BattleTests.Pieces());
				foreach (UnitScript unit in GameHost.Units().Where(u => u.infoObject.playerId == GameModel.Instance.HumanPlayerId))
				{
					int rank = unit.infoObject.rank;
					Assert.Equal("classic_red_" + rank, unit.GetComponentInChildren<SkeletonAnimation>().skeleton.Skin.Name);
					// With one as the highest rank, rank r is labelled 11 - r. For example, rank
					// 10 shows "1" and rank 2 shows "9", while the flag, bomb and spy keep their
					// letters.
					string label = rank == StrategoConstants.FLAG_RANK ? "F" : rank == StrategoConstants.BOMB_RANK ? "B" : rank == StrategoConstants.SPY_RANK ? "S" : (11 - rank).ToString();
					Assert.Equal(label, unit.fieldUnitLabel.label.text);
				}
			}
			finally
			{
				// Runs even when an assertion fails, so the settings changed in the level don't
				// leak into other tests.
				DefaultSettings();
			}
		}

		[Fact]
		public void Options_ReplayTutorial_AndResetProgressErasesIt()
		{
			GameHost.MainMenu();
			GameHost.Click("StartMenu", "SettingsClicked");
			GameHost.Click("OptionsMenu", "ReplayPressed");
			// Gives the tutorial level time to load before its name is checked.
			GameHost.Run(2);
			Assert.Equal("Tutorial_0", Application.loadedLevelName);

			// Progress to lose: the tutorial played, a campaign level opened, an achievement begun.
			GameHost.MainMenu();
			GameModel.Instance.PlayedTutorial = true;
			CampaignModel.Instance.currCampaignId = 0;
			CampaignModel.Instance.SetCampaignLevelLocked(1, false);
			AchManager.Instance.ResetAllAchievements();
			AchManager.Instance.ProcessAchievementType(AchType.BATTLES_WON, 1);
			SaveAndLoad.Instance.SaveAll();
			// The reference is kept so that the same object can be checked after the reset clears
			// it.
			AchInfoObject battlesWon = AchManager.Instance.AchInfoObjects.First(a => a.achievementType == AchType.BATTLES_WON);
			Assert.Equal(1, battlesWon.currentAmount);

			GameHost.Click("StartMenu", "SettingsClicked");
			// Reset closes the options and asks for confirmation before erasing anything.
			GameHost.Click("OptionsMenu", "ResetPressed");
			Assert.False(GameHost.IsOpen("OptionsMenu"));
			Assert.Equal("Reset progress | All progress, statistics and achievements will be erased. Purchases stay. Are you sure? | Yes | No",
				GameHost.Texts("ResetProgressMenu"));
			GameHost.Click("ResetProgressMenu", "OnYesPressed");

			Assert.False(GameModel.Instance.PlayedTutorial);
			Assert.True(CampaignModel.Instance.GetCampaignLevelLocked(1));
			Assert.Equal(0, battlesWon.currentAmount);
			// Answering yes removes the saved settings and achievement entries from PlayerPrefs.
			Assert.False(PlayerPrefs.HasKey(SaveKeys.SETTINGS));
			Assert.False(PlayerPrefs.HasKey(SaveKeys.ACHIEVEMENTS));
		}
	}
}
