using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Jobs that need a game started afresh: the example host run as its own process, fed its
	/// commands on standard input.
	/// </summary>
	public class SeparateRunJobsTests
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
			return Path.Combine(Path.GetTempPath(), "jobtests-run-" + Guid.NewGuid().ToString("N") + ".json");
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
