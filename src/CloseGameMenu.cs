/*
 * Confirmation pop-up for quitting the game. Yes saves all data, sends a quit analytics event and
 * then quits; No or a tap outside only closes it.
 */
using UnityEngine;

public class CloseGameMenu : MenuBase
{
	public void Show()
	{
		Open();
	}

	public void OnYesPressed()
	{
		Debug.Log("Player pressed on YES in confirmation step to closing down game");
		// The save runs before Application.Quit so that progress is written before the app exits.
		SaveAndLoad.Instance.SaveAll();
		ApiManager.AnalyticsAPI.Track("Flow:MainMenu:Quit", 1f);
		Application.Quit();
	}

	public void OnNoPressed()
	{
		Debug.Log("Player pressed on NO in confirmation step to closing down game");
		Close();
	}

	public void OnBackgroundPressed()
	{
		Debug.Log("Player pressed outside the pop-up in confirmation step");
		Close();
	}
}
