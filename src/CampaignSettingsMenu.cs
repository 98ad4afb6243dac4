using UnityEngine;

/// <summary>
/// Starts the current campaign at the level played last.
/// </summary>
public class CampaignSettingsMenu : MenuBase
{
	public delegate void LoadLevelDelegate(string levelName, bool save);
	public LoadLevelDelegate OnLoadLevel;

	public void Show()
	{
		Open();
	}

	public void PlayClicked()
	{
		// -1 means the campaign was never played, so it starts at its first level.
		int level = CampaignModel.Instance.LastPlayedCampaignLevel;
		if (level < 0)
		{
			level = 0;
		}

		string levelName = "Campaign_" + CampaignModel.Instance.currCampaignId + "_" + level;

		Close();
		if (OnLoadLevel != null)
		{
			OnLoadLevel(levelName, true);
		}
	}
}
