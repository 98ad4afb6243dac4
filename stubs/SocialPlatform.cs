// Stand-in for the platform's achievement service (the sign-in game service of the phone's
// platform). Nothing is sent anywhere: what the game reports is kept in memory for this run,
// LoadAchievements answers with it, and ShowAchievementsUI prints it.
using System;
using System.Collections.Generic;

public static class SocialPlatform
{
	/// <summary>
	/// Whether the player is signed in to the service; while not, nothing is kept or answered.
	/// </summary>
	public static bool IsSignedIn = true;

	private static readonly List<AchievementVO> _achievements = new List<AchievementVO>();

	public static void ReportCompleted(string achievementId)
	{
		if (!IsSignedIn)
		{
			return;
		}
		Find(achievementId).completed = true;
	}

	/// <summary>
	/// steps adds to the achievement's progress; percent is stored as given.
	/// </summary>
	public static void ReportProgress(string achievementId, int steps, float percent)
	{
		if (!IsSignedIn)
		{
			return;
		}
		AchievementVO achievement = Find(achievementId);
		achievement.currentAmount += steps;
		achievement.currentPerc = percent;
	}

	public static void ResetAll()
	{
		if (!IsSignedIn)
		{
			return;
		}
		_achievements.Clear();
	}

	/// <summary>
	/// Answers with a copy of every achievement reported so far.
	/// </summary>
	public static void LoadAchievements(Action<List<AchievementVO>> onLoaded)
	{
		if (!IsSignedIn)
		{
			return;
		}
		List<AchievementVO> loaded = new List<AchievementVO>();
		foreach (AchievementVO achievement in _achievements)
		{
			AchievementVO copy = new AchievementVO();
			copy.id = achievement.id;
			copy.completed = achievement.completed;
			copy.currentAmount = achievement.currentAmount;
			copy.currentPerc = achievement.currentPerc;
			loaded.Add(copy);
		}
		onLoaded(loaded);
	}

	/// <summary>
	/// The service's achievements screen: one line per reported achievement.
	/// </summary>
	public static void ShowAchievementsUI()
	{
		Console.WriteLine("Achievements (" + _achievements.Count + " reported):");
		foreach (AchievementVO achievement in _achievements)
		{
			Console.WriteLine("  " + achievement.id + ": " + (achievement.completed ? "completed" : achievement.currentAmount + " steps"));
		}
	}

	private static AchievementVO Find(string achievementId)
	{
		AchievementVO achievement = _achievements.Find(a => a.id == achievementId);
		if (achievement == null)
		{
			achievement = new AchievementVO();
			achievement.id = achievementId;
			_achievements.Add(achievement);
		}
		return achievement;
	}
}
