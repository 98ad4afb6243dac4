/*
 * Start-menu screen that animates its logo and buttons in and turns button presses into analytics
 * events and delegate calls. Most Clicked methods track a flow event and raise the matching
 * delegate, which MainMenu subscribes to; Achievements opens the platform UI directly or raises
 * the unavailable popup. On Start the logo fades in over 0.3 seconds, the buttons animate one
 * after another, and after 1.2 seconds a multiplayer upsell slides in on iPhone and on Android
 * outside Amazon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StartMenu : MenuBase {
	/// <summary>
	/// MainMenu subscribes its handlers to these delegates in its Awake.
	/// </summary>
	public delegate void ShowStatisticsMenuDelegate ();
	public ShowStatisticsMenuDelegate OnShowStatisticsMenu;

	public delegate void ShowOptionsMenuDelegate ();
	public ShowOptionsMenuDelegate OnShowOptionsMenu;

	public delegate void ShowResumeMenuDelegate(string key);
	public ShowResumeMenuDelegate OnShowResumeMenu;

	public delegate void BattleClickedDelegate();
	public BattleClickedDelegate OnBattleClicked;

    public delegate void ShowAchUnavailableMenuDelegate();
    public ShowAchUnavailableMenuDelegate OnShowAchUnavailableMenu;

	public delegate void ShowExitGameMenuDelegate ();
	public ShowExitGameMenuDelegate OnShowExitGameMenu;

	public delegate void CampaignClickedDelegate();
	public CampaignClickedDelegate OnCampaignClicked;

	public delegate void LoadLevelDelegate(string levelName, bool save);
	public LoadLevelDelegate OnLoadLevel;

	public delegate void QuickBattleClickedDelegate();
	public QuickBattleClickedDelegate OnQuickBattleClicked;
	
	public Image logo;
	public Image flags;
	public Text subTitle;
	public Image battleButton;
	public Image campaignButton;
	public Image quickBattleButton;
	public Image statisticsButton;
	public Image achievementsButton;
	public Image settingsButton;
    [SerializeField]
    private UITweenScript UpsellMultiplayer;

	public Transform difficultyButton;
	public GameObject closeButton;
    public GameObject campaignUpsell;

	private InterfaceManager interfaceManager;

    /// <summary>
    /// Reused colour whose alpha the tween callback rewrites, so the logo stays white with changing
    /// opacity.
    /// </summary>
    private Color _logoColor = new Color(1f, 1f, 1f, 1f);

	private void Awake() {
		closeButton.SetActive(true);
	}
	
	private void Start() {
        // The upsell starts hidden; ShowUpsellMultiplayer slides it in later on the platforms it
        // lists.
        UpsellMultiplayer.gameObject.SetActive(false);
        ShowAppearAnimation();
	}

	private void ShowAppearAnimation() {
        // Alpha is set to zero first so the logo is invisible until the first tween update.
        _logoColor.a = 0f;
        logo.color = _logoColor;

        // iTween calls tweenOnUpdateCallBack by name on this object with values rising linearly
        // from 0 to 1 over 0.3 seconds, so that string must match the method name.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.linear));

		// First arguments rise by 0.1 from 0.4 to 1, so the items animate in this order.
		AnimateItem (0.4f, campaignButton.gameObject, 0.2f);
		AnimateItem (0.5f, battleButton.gameObject, 0.2f);
		AnimateItem (0.6f, quickBattleButton.gameObject, 0.2f);
		AnimateItem (0.7f, statisticsButton.gameObject, 0.2f);
		AnimateItem (0.8f, achievementsButton.gameObject, 0.2f);
		AnimateItem (0.9f, settingsButton.gameObject, 0.2f);
		AnimateItem (1f, difficultyButton.gameObject, 0.2f);
        // Started by name so 1.2 is passed as the coroutine's delay, after the last button's
        // start.
        StartCoroutine("ShowUpsellMultiplayer", 1.2f);
	}

    private void tweenOnUpdateCallBack(float newValue)
    {
        _logoColor.a = newValue;
        logo.color = _logoColor;
    }
	
	private void Update () {
	}

	public void BattleClicked() {
		ApiManager.AnalyticsAPI.Track("Flow:MainMenu:Battle");

		// The null checks let a press do nothing when no handler is subscribed.
		if (OnBattleClicked != null) {
			OnBattleClicked();
		}	
	}

	public void CampaignClicked () {
        Debug.Log("CampaignClicked");
		ApiManager.AnalyticsAPI.Track ("Flow:MainMenu:Campaign");

		if (OnCampaignClicked != null) {
			OnCampaignClicked ();
		}
	}

	public void QuickBattleClicked() {
		ApiManager.AnalyticsAPI.Track("Flow:MainMenu:QuickBattle");

		if (OnQuickBattleClicked != null) {
			OnQuickBattleClicked ();
		}
	}

	public void StatisticsClicked() {
		ApiManager.AnalyticsAPI.Track("Flow:MainMenu:Statistics");
		
		if (OnShowStatisticsMenu != null) {
			OnShowStatisticsMenu();
		}
	}

	public void AchievementsClicked() {
        // When achievements are unavailable the popup is raised and no analytics event is sent.
        if (!ApiManager.SocialAPI.GetAchievementsAvailable())
        {
            OnShowAchUnavailableMenu();
            return;
        }
		ApiManager.AnalyticsAPI.Track("Flow:MainMenu:Achievements");
		
		ApiManager.SocialAPI.AchievementShowUI();
	}

	public void SettingsClicked() {
		ApiManager.AnalyticsAPI.Track("Flow:MainMenu:Options");

		OnShowOptionsMenu();
	}

	public void CloseClicked() {
		OnShowExitGameMenu();
	}
    
    private IEnumerator ShowUpsellMultiplayer(float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log(GameModel.Instance.PlatformType);

        switch (GameModel.Instance.PlatformType)
        {
            case PlatformTypes.UNITY_ANDROID:
                if (!GameModel.Instance.IsAmazon) {
                    // Slides from x -620 to 0 over 0.7 seconds; other platforms never show the
                    // upsell.
                    UpsellMultiplayer.Tween(new Vector2(-620, 0), new Vector2(0, 0), 0.7f);
                }
                break;
            case PlatformTypes.UNITY_IPHONE:
                UpsellMultiplayer.Tween(new Vector2(-620, 0), new Vector2(0, 0), 0.7f);
                break;
        }
    }
}
