using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Tests that need a game started afresh: the example host run as its own process, fed its
	/// commands on standard input.
	/// </summary>
	public class SeparateRunTests
	{
		private static string RunExample(string prefs, string options, params string[] commands)
		{
			string dll = Path.Combine(AppContext.BaseDirectory, "Example.dll");
			ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet",
				"exec \"" + dll + "\" --prefs \"" + prefs + "\" " + options);
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.UseShellExecute = false;
			start.WorkingDirectory = AppContext.BaseDirectory;
			using (Process process = Process.Start(start))
			{
				foreach (string command in commands)
				{
					process.StandardInput.WriteLine(command);
				}
				process.StandardInput.WriteLine("quit");
				string output = process.StandardOutput.ReadToEnd();
				Assert.True(process.WaitForExit(60000), "the example host did not end");
				Assert.Equal(0, process.ExitCode);
				return output;
			}
		}

		private static string NewPrefsFile()
		{
			return Path.Combine(Path.GetTempPath(), "gametests-run-" + Guid.NewGuid().ToString("N") + ".json");
		}

		[Fact]
		public void Dutch_TheMenusSpeakDutch()
		{
			string prefs = NewPrefsFile();
			string output = RunExample(prefs, "--language Dutch", "show", "click SettingsButton", "show");
			File.Delete(prefs);
			Assert.Contains("[StartMenu] Campagne | Veldslag | Snelle veldslag | Statistieken | Prestaties | Opties", output);
			Assert.Contains("[OptionsMenu] Opties | Geluid | Muziek", output);
		}

		[Fact]
		public void ShowOutsideMenus_MapDebugViewsExampleCredits_SignedOut()
		{
			// A player who has won the tutorial and not started a campaign: the game's own save.
			GameHost.MainMenu();
			GameModel.Instance.PlayedTutorial = true;
			SaveAndLoad.Instance.Reset(SaveKeys.CAMPAIGN_PROGRESS);
			SaveAndLoad.Instance.Reset(SaveKeys.CAMPAIGN_LEVEL);
			SaveAndLoad.Instance.SaveAll();
			string prefs = NewPrefsFile();
			File.Copy(EngineHost.PrefsFile, prefs);
			string output = RunExample(prefs, "--debug --signed-out --seed 7",
				"click AchievementsButton", "show", "click DefaultOkButton",
				"click CampaignButton", "click Campaign0PlayButton", "show",
				"click MainMenuButton", "wait 1", "click SettingsButton", "click OptionsCreditsButton", "wait 1", "show", "wait 36", "show",
				"load AIBattle", "tap 1 1", "tap 1 2", "wait 2", "show",
				"click PauseButton", "click PauseAchievementsButton", "show", "click DefaultOkButton", "click PauseResumeButton",
				"load GA_Example", "axis Horizontal 1", "wait 1", "show");
			File.Delete(prefs);
			Assert.DoesNotContain("error", output);
			// The main menu's and the pause menu's popups alike.
			Assert.Equal(2, output.Split("[DefaultMenu] Achievements unavailable | Sign in to Google Play Games to see your achievements. | OK").Length - 1);
			Assert.Contains("[CampaignMap] 0 open flag | 1 locked | 2 locked | 3 locked | 4 locked | 5 locked | 6 locked | 7 locked | 8 locked | 9 locked", output);
			Assert.Contains("[PlanDebug] move ", output);

			// The ProbBoard's values stand on the board's hidden enemies, row for row.
			string[] lines = output.Split('\n');
			int grid = Array.FindLastIndex(lines, l => l == "[ProbBoard]");
			for (int row = 1; row <= 10; row++)
			{
				string[] probs = lines[grid + row].Split(' ', StringSplitOptions.RemoveEmptyEntries);
				string[] squares = lines[grid + 11 + row].Split(' ', StringSplitOptions.RemoveEmptyEntries);
				for (int x = 1; x <= 10; x++)
				{
					Assert.Equal(squares[x] == "?", probs[x] != ".");
				}
			}

			Assert.Matches("\\[GA_Example\\] Ball \\(-?\\d\\.\\d, -?\\d\\.\\d, 0\\.0\\) \\| Paddle \\(1\\.\\d, -3\\.0, 0\\.0\\)", output);
			// The thanks show once faded in, after the credits' lines.
			Assert.Contains("[Credits] Credits\n[Credits] Thank you for playing!\n", output);
		}

		[Fact]
		public void SavingBetweenRuns_ASecondRunReadsWhatTheFirstPlayed()
		{
			string prefs = NewPrefsFile();
			try
			{
				// The first battle starts with the tutorial; one piece moves, then the app closes.
				string first = RunExample(prefs, "", "click BattleButton", "tap 2 5", "tap 2 6", "wait 2");
				Assert.DoesNotContain("error", first);

				string second = RunExample(prefs, "", "click StatisticsButton", "show");
				Assert.Contains("| Total moves | 1", second);
			}
			finally
			{
				File.Delete(prefs);
			}
		}
	}
}
