using UnityEngine;

/// <summary>
/// Asks before wiping all progress: saves and achievements. The bought campaign is kept, as its
/// flag is not part of the saves.
/// </summary>
public class ResetProgressMenu : MenuBase
{
	public void Show()
	{
		Open();
	}

	public void OnYesPressed()
	{
		SaveAndLoad.Instance.ResetAll();
		AchManager.Instance.ResetAllAchievements();
		Close();
	}

	public void OnNoPressed()
	{
		Close();
	}
}
