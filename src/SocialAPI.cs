using System.Collections.Generic;

/// <summary>
/// Achievements on the platform's social service (SocialPlatform). Loaded achievements go to
/// AchManager.OnAchievementsLoaded.
/// </summary>
public class SocialAPI
{
	/// <summary>
	/// Achievements can be shown and synced only while the player is signed in.
	/// </summary>
	public bool GetAchievementsAvailable()
	{
		return SocialPlatform.IsSignedIn;
	}

	public void LoadAchievements()
	{
		SocialPlatform.LoadAchievements(OnAchievementsLoaded);
	}

	private void OnAchievementsLoaded(List<AchievementVO> achievements)
	{
		AchManager.Instance.OnAchievementsLoaded(achievements);
	}

	public void AchievementShowUI()
	{
		SocialPlatform.ShowAchievementsUI();
	}

	public void AchievementCompleted(string achievementId)
	{
		SocialPlatform.ReportCompleted(achievementId);
	}

	/// <summary>
	/// steps is added to the achievement's progress; percent is the progress in percent where the
	/// platform counts that way (0 where it counts steps).
	/// </summary>
	public void AchievementSetProgress(string achievementId, int steps, float percent)
	{
		SocialPlatform.ReportProgress(achievementId, steps, percent);
	}

	public void AchievementResetAll()
	{
		SocialPlatform.ResetAll();
	}
}
