using UnityEngine;

/// <summary>
/// Campaign stories. A story is the text "STORY_&lt;campaign&gt;_&lt;number&gt;" shown in a
/// DefaultMenu of its own; the numbers per level come from CampaignModel, the campaign's opening
/// story is number 0. Closing the story, or a level without one, ends the session.
/// </summary>
public class StoryManager : MonoBehaviour
{
	public delegate void StorySessionEndedDelegate();
	public StorySessionEndedDelegate OnStorySessionEnded;

	private DefaultMenu _storyMenu;

	public void ShowStartCampaignStory()
	{
		ShowStory(0);
	}

	public void ShowStartLevelStory(int level)
	{
		ShowStory(GetStoryNumber(CampaignModel.Instance.StartLevelStoryNumbers, level));
	}

	public void ShowEndLevelStory(int level, bool won)
	{
		if (won)
		{
			ShowStory(GetStoryNumber(CampaignModel.Instance.EndLevelSuccesStoryNumbers, level));
		}
		else
		{
			ShowStory(GetStoryNumber(CampaignModel.Instance.EndLevelFailedStoryNumbers, level));
		}
	}

	/// <returns>-1 when the level has no story.</returns>
	private int GetStoryNumber(int[] storyNumbers, int level)
	{
		if (level < 0 || level >= storyNumbers.Length)
		{
			return -1;
		}

		return storyNumbers[level];
	}

	private void ShowStory(int storyNumber)
	{
		if (storyNumber < 0)
		{
			EndSession();
			return;
		}

		if (_storyMenu == null)
		{
			CreateStoryMenu();
		}

		_storyMenu.SetContent("STORY_TITLE", "STORY_" + CampaignModel.Instance.currCampaignId + "_" + storyNumber);
		_storyMenu.Show();
	}

	/// <summary>
	/// Made on first use, as the campaign can ask for a story while the scene is still waking.
	/// </summary>
	private void CreateStoryMenu()
	{
		InterfaceManager interfaceManager = FindObjectOfType<InterfaceManager>();

		GameObject menuObject = (GameObject)Instantiate(Resources.Load("Menus/DefaultMenu"));
		menuObject.name = "StoryMenu";
		_storyMenu = menuObject.GetComponent<DefaultMenu>();
		_storyMenu.transform.SetParent(interfaceManager.menuHolder.transform, false);
		_storyMenu.gameObject.SetActive(false);
		_storyMenu.OnMenuClosed += EndSession;
	}

	private void EndSession()
	{
		if (OnStorySessionEnded != null)
		{
			OnStorySessionEnded();
		}
	}
}
