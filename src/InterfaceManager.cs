#pragma warning disable 618, 649
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using System.Linq;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

public class InterfaceManager : MonoBehaviour
{

	
	public static bool MenuIsOpen { get { return _menuIsOpen; } }
	
	public delegate void StartBattleDelegate(string battleFormationType);
	public StartBattleDelegate OnStartBattle;
	
	public delegate void BattleClickedDelegate();
	public BattleClickedDelegate OnBattleClicked;
	
	public delegate void QuickBattleClickedDelegate();
	public QuickBattleClickedDelegate OnQuickBattleClicked;
	
	public delegate void LoadLevelDelegate(string levelName, bool save);
	public LoadLevelDelegate OnLoadLevel;
	
	public delegate void RetryLevelDelegate();
	public RetryLevelDelegate OnRetryLevel;
	
	public delegate void QuitDelegate();
	public QuitDelegate OnQuit;
	
	public delegate void ShowCampaignMapClickedDelegate();
	public ShowCampaignMapClickedDelegate OnShowCampaignMapClicked;
	
	public delegate void OnAttackMenuClosedDelegate(int[] result);
	public OnAttackMenuClosedDelegate OnAttackMenuClosed;
	
	
	VictoryDefeatMenu victoryDefeatMenu;
	BattleFormationMenu battleFormationMenu;
	BattleSettingsMenu battleSettingsMenu;
	GraveyardMenu graveyardMenu;
	GraveyardLandscapeMenu graveyardLandscapeMenu;
	PauseMenu pauseMenu;
	StatisticsMenu statisticsMenu;
	CampaignSettingsMenu campaignSettingsMenu;
	AttackAnimationMenu attackAnimMenu;
	OptionsMenuScript optionsMenu;
	OptionsMenuScript ingameOptionsMenu;
	ResumeGameMenu resumeGameMenu;
	ResetProgressMenu resetProgressMenu;
	GuideMenu guideMenu;
	DefaultMenu defaultMenu;
	CampaignMenu campaignMenu;
	CloseGameMenu closeGameMenu;
	

	public GameObject menuHolder;	
	public GameObject graveyardButton;
	public GameObject pauseButton;
	public GameObject mainMenuButton;
	public GameObject quitButton;

	public Loader loader;
	
	bool _graveyardAllowed = false;
	static bool  _menuIsOpen = false;

	public static int UIClickCount = 0;


	void OnDestroy()
    {

		HandleListeners(false);
	}

	void Awake()
    {
		InitMenus();
		
		graveyardButton.SetActive(false);
		pauseButton.SetActive(false);
		mainMenuButton.SetActive(false);
		quitButton.SetActive(false);

		HandleListeners(true);
	}
	
	// Use this for initialization
	void Start()
    {
		
	}
	
	void InitMenus()
    {
		Debug.Log("INitMenus");
		GameObject menuObject = (GameObject)Instantiate(Resources.Load("Menus/BattleFormationMenu"));
		battleFormationMenu = menuObject.GetComponent<BattleFormationMenu>();
		battleFormationMenu.transform.SetParent(menuHolder.transform, false);		
		battleFormationMenu.gameObject.SetActive(false);
		
		menuObject =  (GameObject)Instantiate(Resources.Load("Menus/BattleSettingsMenuNoDifficulty"));
		battleSettingsMenu = menuObject.GetComponent<BattleSettingsMenu>();
		battleSettingsMenu.transform.SetParent(menuHolder.transform, false);
		battleSettingsMenu.gameObject.SetActive(false);

		menuObject = (GameObject)Instantiate(Resources.Load("Menus/AttackAnimation"));
		attackAnimMenu = menuObject.GetComponent<AttackAnimationMenu>();
		attackAnimMenu.transform.SetParent(this.transform,false);
        attackAnimMenu.gameObject.SetActive(false);
		
		menuObject =  (GameObject)Instantiate(Resources.Load("Menus/PauseMenuNoOfferADraw"));
		pauseMenu = menuObject.GetComponent<PauseMenu>();
		pauseMenu.transform.SetParent(menuHolder.transform, false);
		pauseMenu.gameObject.SetActive(false);
		
		menuObject = (GameObject)Instantiate(Resources.Load("Menus/StatisticsMenu"));
		statisticsMenu = menuObject.GetComponent<StatisticsMenu>();
		statisticsMenu.transform.SetParent(menuHolder.transform, false);
		statisticsMenu.gameObject.SetActive(false);

		menuObject = (GameObject)Instantiate(Resources.Load("Menus/CloseGameMenu"));
		closeGameMenu = menuObject.GetComponent<CloseGameMenu>();
		closeGameMenu.transform.SetParent(menuHolder.transform, false);
		closeGameMenu.gameObject.SetActive(false);

		menuObject = (GameObject)Instantiate(Resources.Load("Menus/GraveyardMenu"));
		graveyardMenu = menuObject.GetComponent<GraveyardMenu>();
		graveyardMenu.transform.SetParent(menuHolder.transform, false);
		graveyardMenu.gameObject.SetActive(false);

		menuObject = (GameObject)Instantiate(Resources.Load("Menus/GraveyardLandscapeMenu"));
		graveyardLandscapeMenu = menuObject.GetComponent<GraveyardLandscapeMenu>();
		graveyardLandscapeMenu.transform.SetParent(menuHolder.transform, false);
		graveyardLandscapeMenu.gameObject.SetActive(false);

		menuObject = (GameObject)Instantiate(Resources.Load("Menus/VictoryDefeatMenu"));
		victoryDefeatMenu = menuObject.GetComponent<VictoryDefeatMenu>();
		victoryDefeatMenu.transform.SetParent(menuHolder.transform, false);
		victoryDefeatMenu.gameObject.SetActive(false);
		
		menuObject = (GameObject)Instantiate(Resources.Load("Menus/CampaignSettingsMenu"));
		campaignSettingsMenu = menuObject.GetComponent<CampaignSettingsMenu>();
		campaignSettingsMenu.transform.SetParent(menuHolder.transform, false);
		campaignSettingsMenu.gameObject.SetActive(false);
		
		menuObject = (GameObject)Instantiate(Resources.Load("Menus/Achievements"));
		menuObject.transform.SetParent(this.transform, false);
		
		menuObject =  (GameObject)Instantiate(Resources.Load("Menus/OptionsMenu"));
		optionsMenu = menuObject.GetComponent<OptionsMenuScript>();
		optionsMenu.transform.SetParent(menuHolder.transform, false);
		optionsMenu.gameObject.SetActive(false);
		
		menuObject =  (GameObject)Instantiate(Resources.Load("Menus/OptionsMenuIngame"));
		ingameOptionsMenu = menuObject.GetComponent<OptionsMenuScript>();
		ingameOptionsMenu.transform.SetParent(menuHolder.transform, false);
		ingameOptionsMenu.gameObject.SetActive(false);
		
		menuObject =  (GameObject)Instantiate(Resources.Load("Menus/ResumeGameMenu"));
		resumeGameMenu = menuObject.GetComponent<ResumeGameMenu>();
		resumeGameMenu.transform.SetParent(menuHolder.transform, false);
		resumeGameMenu.gameObject.SetActive(false);
		
		menuObject =  (GameObject)Instantiate(Resources.Load("Menus/ResetProgressMenu"));
		resetProgressMenu = menuObject.GetComponent<ResetProgressMenu>();
		resetProgressMenu.transform.SetParent(menuHolder.transform, false);
		resetProgressMenu.gameObject.SetActive(false);
		
		menuObject =  (GameObject)Instantiate(Resources.Load("Menus/GuideMenu"));
		guideMenu = menuObject.GetComponent<GuideMenu>();
		guideMenu.transform.SetParent(menuHolder.transform, false);
		guideMenu.gameObject.SetActive(false);
		
		menuObject =  (GameObject)Instantiate(Resources.Load("Menus/DefaultMenu"));
		defaultMenu = menuObject.GetComponent<DefaultMenu>();
		defaultMenu.transform.SetParent(menuHolder.transform, false);
		defaultMenu.gameObject.SetActive(false);
		
		menuObject = (GameObject)Instantiate(Resources.Load("Menus/CampaignMenu"));
		campaignMenu = menuObject.GetComponent<CampaignMenu>();
		campaignMenu.transform.SetParent(menuHolder.transform, false);
		campaignMenu.gameObject.SetActive(false);
		
		
	}
	
	// Update is called once per frame
	void Update()
    {
		if (Input.GetKeyDown("m"))
        {
		}
		
		HandleUIClicks();
		
		if (Input.GetKeyDown(KeyCode.Escape))
        {
			ShowExitGameMenu();
		}
		
		
	}	

	void HandleUIClicks()
    {
		if (UIClickCount > 0)
        {
			UIClickCount--;
		}

		for (int i = -1, imax = Input.touches.Length; i < imax;i++)
        {
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(i) == true)
            {
				UIClickCount = 3;
			}
		}
	}

	void HandleListeners(bool add)
    {
		if (add == true)
        {
			victoryDefeatMenu.OnLoadLevel += LoadLevel;
			victoryDefeatMenu.OnMainMenuClicked += MainMenuClicked;
			victoryDefeatMenu.OnShowCampaignMapClicked += ShowCampaignMap;

			battleFormationMenu.OnStartBattle += StartBattle;
			battleFormationMenu.OnMainMenuClicked += MainMenuClicked;			

			battleSettingsMenu.OnLoadLevel += LoadLevel;

			campaignSettingsMenu.OnLoadLevel += LoadLevel;

			campaignMenu.OnLoadLevel += LoadLevel;
			
			pauseMenu.OnMainMenuClicked += MainMenuClicked;
			pauseMenu.OnOptionCLicked += OptionClicked;
			pauseMenu.OnGuideClicked += GuideClicked;
			pauseMenu.OnOfferDrawClicked += OfferDrawClicked;
			pauseMenu.OnAchievementsClicked += AchievementsClicked;
			pauseMenu.OnRetryClicked += RetryClicked;

			optionsMenu.OnLoadLevel += LoadLevel;
			
			ingameOptionsMenu.OnLoadLevel += LoadLevel;

			attackAnimMenu.OnMenuClosed += OnAttackMenuClose;

			ResizeManager.OnResize += OnScreenResize;

			MenuBase.OnMenuOpen += OnMenuOpen;
			MenuBase.OnMenuClose += OnMenuClose;

		}
        else
        {
			victoryDefeatMenu.OnLoadLevel -= LoadLevel;
			victoryDefeatMenu.OnMainMenuClicked -= MainMenuClicked;
			victoryDefeatMenu.OnShowCampaignMapClicked -= ShowCampaignMap;

			battleFormationMenu.OnStartBattle -= StartBattle;
			battleFormationMenu.OnMainMenuClicked -= MainMenuClicked;			
			
			battleSettingsMenu.OnLoadLevel -= LoadLevel;
			
			campaignSettingsMenu.OnLoadLevel -= LoadLevel;

			campaignMenu.OnLoadLevel -= LoadLevel;
			
			pauseMenu.OnMainMenuClicked -= MainMenuClicked;
			pauseMenu.OnOptionCLicked -= OptionClicked;
			pauseMenu.OnGuideClicked -= GuideClicked;
			pauseMenu.OnOfferDrawClicked -= OfferDrawClicked;
			pauseMenu.OnAchievementsClicked -= AchievementsClicked;
			pauseMenu.OnRetryClicked -= RetryClicked;

			optionsMenu.OnLoadLevel -= LoadLevel;
			
			ingameOptionsMenu.OnLoadLevel -= LoadLevel;


			ResizeManager.OnResize -= OnScreenResize;
			
			MenuBase.OnMenuOpen -= OnMenuOpen;
			MenuBase.OnMenuClose -= OnMenuClose;

			attackAnimMenu.OnMenuClosed -= OnAttackMenuClose;
		}
	}
	
	void OnMenuOpen(string menuName)
    {
		_menuIsOpen = true;
	
		if (Application.loadedLevelName.Contains("MainMenu") || GameModel.Instance.IsTutorial || GameModel.Instance.IsCampaign || _graveyardAllowed == false)
        {
			return;
		}

		if (menuName.Contains("AttackAnimation"))
        {
			return;
		}
		
		if (GraveyardLandscapeMode == false)
        {
			return;
		}

		graveyardLandscapeMenu.Show(false);
	}
	
	void OnMenuClose(string menuName)
    {
		_menuIsOpen = false;
	
		if (Application.loadedLevelName.Contains("MainMenu") || GameModel.Instance.IsTutorial || GameModel.Instance.IsCampaign || _graveyardAllowed == false)
        {
			return;
		}
		
		if (menuName.Contains("AttackAnimation"))
        {
			return;
		}
		
		if (GraveyardLandscapeMode == false)
        {
			return;
		}
		
		graveyardLandscapeMenu.Show(true);
	}
	
	void OnScreenResize()
    {
		HandleGraveyardVisuals();
	}
	
	void HandleGraveyardVisuals()
    {
		if (Application.loadedLevelName.Contains("MainMenu") || GameModel.Instance.IsTutorial || GameModel.Instance.IsCampaign || _graveyardAllowed == false)
        {
			return;
		}
	
		if (GraveyardLandscapeMode == true)
        {
			graveyardMenu.ClosePressed();
			ShowGraveyardButton(false);
		}
        else
        {
			ShowGraveyardButton(true);
		}
		
		if (_menuIsOpen == true)
        {
			return;
		}
		
		if (GraveyardLandscapeMode == true)
        {
			graveyardLandscapeMenu.Show(true);
		}
        else
        {
			graveyardLandscapeMenu.Show(false);
		}
	}
	

    bool GraveyardLandscapeMode
    {
		get
        {
			
			if ((float)Screen.height / (float)Screen.width > 0.8f)
            {
				return false;
			}
            else
            {
				return true;
			}
		}
	}

	public void ShowGaveyardMenu()
    {
		
		if (attackAnimMenu.gameObject.activeSelf)
        {
			return;
		}

		graveyardMenu.Show();
	}

	public void ShowGraveyardLandscapeMenu()
    {
		
		if (attackAnimMenu.gameObject.activeSelf)
        {
			return;
		}

		graveyardMenu.Show();
	}

	public void HideGraveyardLandscapeMenu()
    {
		if (attackAnimMenu.gameObject.activeSelf)
        {
			return;
		}

		graveyardMenu.Close();
	}
	
	public void ShowBattleSettingsMenu()
    {
		battleSettingsMenu.Show();
	}
	
	public void ShowCampaignSettingsMenu()
    {
		campaignSettingsMenu.Show();
	}
	
	public void ShowPauseMenu()
    {
		if (attackAnimMenu.gameObject.activeSelf)
        {
			return;
		}

		pauseMenu.Show();
	}
	
	public void ShowOptionsMenu()
    {
		optionsMenu.Show();
	}
	
	public void ShowStatisticsMenu()
    {
		statisticsMenu.Show();
	}
	
	public void ShowExitGameMenu()
    {
		closeGameMenu.Show();
	}
	
	public void ShowResumeMenu(string saveKey)
    {
		resumeGameMenu.Show(saveKey);
	}
	
	public void ShowResetProgressMenu()
    {
		resetProgressMenu.Show();
	}
	
	public void ShowDefaultMenu(string titleIds, string textIds)
    {
		defaultMenu.SetContent(titleIds,textIds);
		defaultMenu.Show();
	}
	
	public void ShowCampaignMenu()
    {
		campaignMenu.Show();
	}
	
	public void ShowLoader()
    {
		loader.Show();
	}
	
	
	public void ResumeGame(string saveKey)
    {
		Debug.Log("ResumeGame saveKey= " + saveKey);
		
		switch (saveKey)
        {
			case "SaveKeyCampaignLevel":
			case "SaveKeyCampaign1Level":
				
				string campaignLevel = "Campaign_"+CampaignModel.Instance.currCampaignId + "_" + CampaignModel.Instance.LastPlayedCampaignLevel;
				LoadLevel(campaignLevel,true);

				break;

			case "SaveKeyBattleLevel":
			
				SaveAndLoad.Instance.Load(saveKey);
				
				string battleLevel = GameModel.Instance.TerrainType + "_Level_"+ (int)GameModel.Instance.Obstacle + "_0";
				
				
				LoadLevel(battleLevel,true);
				
				break;

			case "SaveKeyQuickBattleLevel":

				SaveAndLoad.Instance.Load(saveKey);
				
				string quickBattleLevel = GameModel.Instance.TerrainType + "_QuickBattleLevel_0";
				
				
				LoadLevel(quickBattleLevel,true);
				
				break;
				
				
		}
	}
	
	public void NewGame(string saveKey)
    {
		SaveAndLoad.Instance.Reset(saveKey);
		
		switch (saveKey)
        {
			case "SaveKeyCampaignLevel":
			case "SaveKeyCampaign1Level":
				
				string campaignLevel = "Campaign_"+CampaignModel.Instance.currCampaignId + "_" + CampaignModel.Instance.LastPlayedCampaignLevel;
				LoadLevel(campaignLevel,true);
			
				break;
				
			case "SaveKeyBattleLevel":
				

				if (OnBattleClicked != null)
                {
					OnBattleClicked();
				}
				
				break;
				
			case "SaveKeyQuickBattleLevel":
				
				if (OnQuickBattleClicked != null)
                {
					OnQuickBattleClicked();
				}
				
				break;
				
				
		}
	}
	
	public void ShowAttackAnimation(UnitScript initiatingUnit, UnitScript recievingUnit, int[] args)
    {
		attackAnimMenu.ShowAttackAnimation(initiatingUnit,recievingUnit,args);
	}
	
	void LoadLevel(string levelName, bool save)
    {
		graveyardLandscapeMenu.gameObject.SetActive(false);
		_graveyardAllowed = false;
		if (OnLoadLevel != null)
        {
			OnLoadLevel(levelName,save);
		}
		
		
	}
	
	void StartBattle(string battleFormationType)
    {
		if (OnStartBattle != null)
        {
			OnStartBattle(battleFormationType);
		}
	}
	
	public void MainMenuClicked()
    {
		LoadLevel("MainMenu",true);
	}
	

	
	public void QuitButtonClicked()
    {
		
		if (OnQuit != null)
        {
			OnQuit();
		}
	}
	
	void OptionClicked()
    {
		ingameOptionsMenu.Show();
	}
	
	void GuideClicked()
    {
		guideMenu.Show();
	}
	
	void OfferDrawClicked()
    {
		
		Debug.Log("OfferDrawClicked");
	}
	
	void AchievementsClicked()
    {
		if (ApiManager.SocialAPI.GetAchievementsAvailable() == false)
        {
			string title = "ACHIEVEMENTS_UNAVAILABLE";
			
			string textId = "IOS_UNAVAILABLE_TEXT";
			
			#if UNITY_IPHONE
			
			#elif UNITY_ANDROID
			
			textId = "ANDROID_UNAVAILABLE_TEXT";
			
			#else
			
			#endif
		
			ShowDefaultMenu(title,textId);
		
			return;
		
		}

		ApiManager.AnalyticsAPI.Track("Flow:MainMenu:Achievements",1);
		
		ApiManager.SocialAPI.AchievementShowUI();
	}
	
	void RetryClicked()
    {
		graveyardLandscapeMenu.gameObject.SetActive(false);
		_graveyardAllowed = false;
		if (OnRetryLevel != null)
        {
			OnRetryLevel();
		}
		
		
	}
	
	void ShowCampaignMap()
    {
		
		if (OnShowCampaignMapClicked != null)
        {
			OnShowCampaignMapClicked();
		}
	}
	
	void OnAttackMenuClose(int[] result)
    {
		
		OnAttackMenuClosed(result);
		
		
	}
	
	public void ShowSetupPieceMenu()
    {
		Debug.Log(this + ":ShowSetupPieceMenu");
		
		battleFormationMenu.Show();
	}
	
	
	public void ShowVictoryDefeatMenu(string levelState, int totalTime, int totalMoves, int unitsCaptured, int bombsDefused, int highestRankKilled)
    {
		Debug.Log("ShowVictoryDefeatMenu totalMoves= " + totalMoves);
		victoryDefeatMenu.Show(levelState, totalTime, totalMoves, unitsCaptured, bombsDefused, highestRankKilled);
	}
	
	//battleField
	
	public void InitBoard(List<UnitInfoObject> oriUnitInfoListPlayer1,List<UnitInfoObject> oriUnitInfoListPlayer2,
	                      List<UnitInfoObject> currentUnitInfoListPlayer1,List<UnitInfoObject> currentUnitInfoListPlayer2)
    {
		
		_graveyardAllowed = true;
		
		pauseButton.SetActive(true);
		
		graveyardMenu.Init(oriUnitInfoListPlayer1,oriUnitInfoListPlayer2,currentUnitInfoListPlayer1,currentUnitInfoListPlayer2);
		
		graveyardLandscapeMenu.Init(oriUnitInfoListPlayer1,oriUnitInfoListPlayer2,currentUnitInfoListPlayer1,currentUnitInfoListPlayer2);
		
		HandleGraveyardVisuals();
	}
	
	public void OnUnitSwapped()
    {
		battleFormationMenu.OnUnitSwapped();
	}
	
	public void UnitDefeated(int player,int rank)
    {
		graveyardMenu.AddUnitAmount(player,rank,1);
		graveyardLandscapeMenu.AddUnitAmount(player,rank,1);
	}


	public void ShowGraveyardButton(bool show)
    {
		if (show == true && GameModel.Instance.IsCampaign == true)
        {
			return;
		}

		graveyardButton.gameObject.SetActive(show);
	}

	public void ShowPauseButton(bool show)
    {
		pauseButton.gameObject.SetActive(show);
	}
	
	public void ShowMainMenuButton(bool show)
    {
		mainMenuButton.gameObject.SetActive(show);
	}

	public void ShowQuitButton(bool show)
    {
		quitButton.gameObject.SetActive(show);
	}
}
