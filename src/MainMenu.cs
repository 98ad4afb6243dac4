/*
 * Routes main-menu requests from the start menu and the interface manager into level loads and
 * menu screens. Awake subscribes the same handlers to both sources. Battle and Quick Battle first
 * check whether the tutorial must run, then either offer to resume a game saved under the matching
 * save key or start a new one. LoadLevel records the scene being left, stores the target in the
 * game model, shows the loader and loads asynchronously. Start brings up the menu music and, after
 * a tutorial entered from Battle, reopens the Battle flow.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {
	public StartMenu startMenu;	

	/// <summary>
	/// Terrain prefixes drawn at random for a new quick battle; each one plus "_QuickBattleLevel_0"
	/// gives the scene name to load.
	/// </summary>
	private string[] _terrainTypes = new string[] { "GRASS", "DESERT", "SNOW" };
	private InterfaceManager interfaceManager;

	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		ApiManager.AnalyticsAPI.Track("Flow:MainMenu:Show");

		// Looked up in the scene, so one must exist before Awake runs; the subscriptions just
		// below dereference it.
		interfaceManager = FindObjectOfType<InterfaceManager>();

		// Both the interface manager and the start menu can raise load, battle and quick battle
		// requests, so the same handlers are wired to each.
		interfaceManager.OnLoadLevel += LoadLevel;
		interfaceManager.OnBattleClicked += BattleClicked;
		interfaceManager.OnQuickBattleClicked += QuickBattleClicked; 

		startMenu.OnLoadLevel += LoadLevel;
		startMenu.OnBattleClicked += BattleClicked;
		startMenu.OnQuickBattleClicked += QuickBattleClicked;
		startMenu.OnCampaignClicked += CampaignClicked;
        startMenu.OnShowOptionsMenu += ShowOptionsMenu;
		startMenu.OnShowResumeMenu += ShowResumeMenu;
		startMenu.OnShowStatisticsMenu += ShowStatisticsMenu;
        startMenu.OnShowAchUnavailableMenu += ShowAchUnavailablePopup;
		startMenu.OnShowExitGameMenu += ShowExitGameMenu;
	}

	private void Start() {		
		// An empty last-played name means the menu is the first scene since launch; the music is
		// started at zero volume before the fade call below.
		if (GameModel.Instance.LastPlayedLevelName == string.Empty) {
			SoundEngine.Instance.PlayMusic ("Music");
			SoundEngine.Instance.SetVolume ("Music", 0f);
		}

		// At zero volume the track is stopped and started again rather than left where it was.
		if (SoundEngine.Instance.GetVolume ("Music") == 0f) {
			SoundEngine.Instance.StopAudio ("Music");
			SoundEngine.Instance.PlayMusic ("Music");
		}

		SoundEngine.Instance.PlayMusic ("Music");
		SoundEngine.Instance.FadeMusic ("Music", 0.5f);

		// CheckTutorialNeeded("battle") sets OpenBattleSettingsMenu before loading Tutorial_0, so
		// returning from that tutorial continues into the Battle flow.
		if (GameModel.Instance.LastPlayedLevelName == "Tutorial_0" && GameModel.Instance.OpenBattleSettingsMenu) {
			BattleClicked ();
		}

		// Default return target; CheckTutorialNeeded overwrites it just before it loads
		// Tutorial_0.
		GameModel.Instance.LevelToLoadAfterTutorial = "MainMenu";
	}

	private void Update () {
	}

	private void ShowResumeMenu(string saveKey) {
		Debug.Log("ShowResumeMenu " + saveKey);
		interfaceManager.ShowResumeMenu(saveKey);
	}

    public void BattleClicked() {
		if (CheckTutorialNeeded("battle")) {
			return;
		}

		// An existing battle save offers Resume; otherwise the settings menu opens for a new
		// battle.
		if (SaveAndLoad.Instance.HasKey(SaveKeys.BATTLE_LEVEL)) {
			ShowResumeMenu(SaveKeys.BATTLE_LEVEL);
		} else {
			ShowBattleSettingsMenu();
		}
    }

	public void CampaignClicked() {
		interfaceManager.ShowCampaignMenu ();
	}

	private void QuickBattleClicked() {
		// The tutorial's return target uses the terrain already in the model, e.g.
		// "SNOW_QuickBattleLevel_0", not the one drawn below.
		if (CheckTutorialNeeded(GameModel.Instance.TerrainType + "_QuickBattleLevel_0")) {
			return;
		}

		if (SaveAndLoad.Instance.HasKey(SaveKeys.QUICK_BATTLE_LEVEL)) {	
			ShowResumeMenu(SaveKeys.QUICK_BATTLE_LEVEL);
		} else {
			// Random.Range with int arguments excludes the upper bound, so the index is 0, 1 or 2.
			GameModel.Instance.TerrainType = _terrainTypes[Random.Range(0, _terrainTypes.Length)];
			string quickBattleLevel = GameModel.Instance.TerrainType + "_QuickBattleLevel_0";

			LoadLevel (quickBattleLevel, true);
		}
	}

	/// <summary>
	/// Returns true when it has redirected to the tutorial. "battle" is special: it sets
	/// OpenBattleSettingsMenu and makes the tutorial return to "MainMenu", where Start reopens
	/// Battle; any other value clears the flag and becomes the level loaded after the tutorial.
	/// </summary>
	private bool CheckTutorialNeeded(string lastClicked = "MainMenu") {
		if (lastClicked == "battle") {
			GameModel.Instance.OpenBattleSettingsMenu = true;
			lastClicked = "MainMenu";
		} else {
			GameModel.Instance.OpenBattleSettingsMenu = false;
		}

		if (!GameModel.Instance.PlayedTutorial) {
			GameModel.Instance.LevelToLoadAfterTutorial = lastClicked;
			LoadLevel ("Tutorial_0", true);
			return true;
		}

		return false;
	}

	private void ShowCampaignSettingsMenu() {
		interfaceManager.ShowCampaignSettingsMenu ();
	}

	private void ShowBattleSettingsMenu() {
		interfaceManager.ShowBattleSettingsMenu ();
	}

	private void ShowOptionsMenu() {
		interfaceManager.ShowOptionsMenu ();
	}

	private void ShowStatisticsMenu() {
		interfaceManager.ShowStatisticsMenu ();
	}

	private void ShowExitGameMenu() {
		interfaceManager.ShowExitGameMenu ();
	}

    private void ShowAchUnavailablePopup() {
        string title = "ACHIEVEMENTS_UNAVAILABLE";
        string message = "IOS_UNAVAILABLE_TEXT";

        message = "ANDROID_UNAVAILABLE_TEXT";

        interfaceManager.ShowDefaultMenu(title, message);
    }

    public void UpsellMultiplayerClicked()
    {        
        // Tracks the click with no extra properties, then hands two package identifiers and the
        // store URL from the game model to the app manager.
        ApiManager.AnalyticsAPI.Track("SingleplayerUpsellClicked", (Dictionary<string, object>)null);

        AppManager.Instance.OpenApp("com.example.multiplayer.premium", "com.example.singleplayer", GameModel.Instance.MultiplayerStoreUrl);
    }

	private void LoadLevel(string levelName, bool save) {
		// Any name containing "Campaign_0" goes through the tutorial check first; the nested load
		// of "Tutorial_0" doesn't match, so this doesn't recurse.
		if (levelName.Contains ("Campaign_0") && CheckTutorialNeeded ("Campaign_0_0")) {
			return;
		}

		// The scene being left is stored; Start reads it to detect a first launch or a return from
		// Tutorial_0.
		GameModel.Instance.LastPlayedLevelName = Application.loadedLevelName;
		GameModel.Instance.LevelToLoad = levelName;

		interfaceManager.ShowLoader ();
		Application.LoadLevelAsync (GameModel.Instance.LevelToLoad);
	}
}
