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
		// A campaign that is not bought is not played; the first one always is.
		int campaignId = CampaignModel.Instance.currCampaignId;
		if (!CampaignModel.Instance.GetCampaignBought(campaignId))
		{
			campaignId = 0;
		}

		// -1 means the campaign was never played, so it starts at its first level.
		int level = CampaignModel.Instance.RequestLastPlayedCampaignLevel(campaignId);
		if (level < 0)
		{
			level = 0;
		}

		string levelName = "Campaign_" + campaignId + "_" + level;

		Close();
		if (OnLoadLevel != null)
		{
			OnLoadLevel(levelName, true);
		}
	}
}
