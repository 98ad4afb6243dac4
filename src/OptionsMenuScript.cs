/*
 * Options screen that edits GameModel settings live and then keeps or reverts them on exit. Show
 * snapshots unit style, numbering, difficulty, music and sound, then syncs the icons and toggles
 * to them. Each toggle callback and each sound or music button writes its change straight into
 * GameModel. ResumePressed keeps the edits, reloads the scene if unit style or numbering changed,
 * and saves. ClosePressed writes the snapshot back instead. Scene loads go out through the
 * OnLoadLevel delegate.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuScript : MenuBase
{

    public delegate void LoadLevelDelegate(string levelName, bool save);
    public LoadLevelDelegate OnLoadLevel;
    public Image soundImage;
    public Image musicImage;
    public ToggleHandler numberingToggle;
    public ToggleHandler difficultyToggle;
    public ToggleHandler unitStyleToggle;
    public MultiLanguageComponent versionNumber;
    public GameObject restorePurchasesText;
    public GameObject restorePurchasesButton;
    /// <summary>
    /// Snapshot taken in Show: ClosePressed restores all five fields, and ResumePressed compares
    /// the first two to decide on a reload.
    /// </summary>
    private UnitStyles _lastUnitStyle;
    private bool _lastTenHighestRank;

    private bool _lastValueSound;
    private bool _lastValueMusic;
    private int _lastValueDifficulty;

    protected InterfaceManager interfaceManager;

    /// <summary>
    /// Muted sound or music icons are tinted this half-transparent white, unmuted ones fullClolor.
    /// </summary>
    Color halfAlphaClolor = new Color(1, 1, 1, 0.5f);
    Color fullClolor = new Color(1, 1, 1, 1);

    void Awake()
    {
        interfaceManager = FindObjectOfType<InterfaceManager>();
    }

    void Start()
    {
        // The callbacks write to GameModel as soon as a choice is made, before the player confirms
        // or cancels.
        numberingToggle.OnToggleClicked += SelectNumbering;
        unitStyleToggle.OnToggleClicked += SelectUnitStyle;
        difficultyToggle.OnToggleClicked += SelectDifficulty;
    }

    void Update()
    {

    }

    public void Show()
    {
        if (versionNumber)
        {
            versionNumber.ShowText("v" + GameModel.Instance.VersionNr, null);
        }

        // Taken before the SelectToggle calls below fire the same callbacks; those only rewrite
        // the stored values, so the snapshot holds what the menu opened with.
        _lastUnitStyle = GameModel.Instance.UnitStyle;
        _lastTenHighestRank = GameModel.Instance.TenIsHighestRank;
        _lastValueDifficulty = GameModel.Instance.DifficultyLevel;
        _lastValueMusic = GameModel.Instance.MuteMusic;
        _lastValueSound = GameModel.Instance.MuteSFX;

        if(GameModel.Instance.MuteSFX)
        {
            soundImage.color = halfAlphaClolor;
        }
        else
        {
            soundImage.color = fullClolor;
        }

        if(GameModel.Instance.MuteMusic)
        {
            musicImage.color = halfAlphaClolor;
        }
        else
        {
            musicImage.color = fullClolor;
        }

        // Toggle index 0 means ten is the highest rank and index 1 the opposite, the same mapping
        // SelectNumbering uses.
        if(GameModel.Instance.TenIsHighestRank)
        {
            numberingToggle.SelectToggle(0);
        }
        else
        {
            numberingToggle.SelectToggle(1);
        }

		Debug.Log ("Show option menu = " + GameModel.Instance.DifficultyLevel);

        // Difficulty starts at 1 while toggle indices start at 0, so level 1 selects index 0;
        // SelectDifficulty adds the 1 back.
        difficultyToggle.SelectToggle(GameModel.Instance.DifficultyLevel - 1);
        if(GameModel.Instance.UnitStyle == UnitStyles.DEFAULT)
        {
            unitStyleToggle.SelectToggle(0);
        }
        else
        {
            unitStyleToggle.SelectToggle(1);
        }

        Open ();
    }

    void ShowOrHideRestorePurchasesButton()
    {
        if (restorePurchasesText != null)
        {
            restorePurchasesText.SetActive (false);
        }
        if (restorePurchasesButton != null)
        {
            restorePurchasesButton.SetActive (false);
        }
    }

    public void SoundButtonsPressed(bool on)
    {
        // The argument means sound on, so the stored mute flag is its inverse, and the icon dims
        // while muted.
        GameModel.Instance.MuteSFX = !on;

        if(!on)
        {
            soundImage.color = halfAlphaClolor;
        }
        else
        {
            soundImage.color = fullClolor;
        }
    }

    public void MusicButtonsPressed(bool on)
    {
        GameModel.Instance.MuteMusic = !on;

        if(!on)
        {
            musicImage.color = halfAlphaClolor;
        }
        else
        {
            musicImage.color = fullClolor;
        }
    }

    void SelectNumbering(int selected)
    {
        if(selected == 0)
        {
            GameModel.Instance.TenIsHighestRank = true;
        }
        else
        {
            GameModel.Instance.TenIsHighestRank = false;
        }
    }

    void SelectDifficulty(int selected)
    {
        GameModel.Instance.DifficultyLevel = selected + 1;
    }

    void SelectUnitStyle(int selected)
    {
        if(selected == 0)
        {
            GameModel.Instance.UnitStyle = UnitStyles.DEFAULT;
        }
        else
        {
            GameModel.Instance.UnitStyle = UnitStyles.CLASSIC;
        }
    }

    public void ReplayPressed()
    {
        if(OnLoadLevel != null)
        {
            OnLoadLevel.Invoke("Tutorial_0", true);
        }
    }

    public void CreditsPressed()
    {
        if(OnLoadLevel != null)
        {
            // Which credits scene loads depends on whether CampaignModel reports campaign 1 as
            // bought.
            if(CampaignModel.Instance.GetCampaignBought(1))
            {
                OnLoadLevel.Invoke("Credits_1", true);
            }
            else
            {

                OnLoadLevel.Invoke("Credits", true);
            }
        }
    }

    public void ResetPressed()
    {
        // No SaveAll and no restore of the snapshot here, so edits made so far stay only in
        // GameModel.
        interfaceManager.ShowResetProgressMenu();
        Close();
    }

    public void RestorePurchasesPressed()
    {
        ApiManager.PurchaseAPI.RestorePurchases();
        Close();
    }

    public void ResumePressed()
    {
        // Only a change of unit style or numbering reloads the current scene and logs analytics;
        // difficulty, music and sound changes are just saved below.
        if(_lastUnitStyle != GameModel.Instance.UnitStyle || _lastTenHighestRank != GameModel.Instance.TenIsHighestRank)
        {
            if(OnLoadLevel != null)
            {
                OnLoadLevel.Invoke(Application.loadedLevelName, true);
            }
            if(_lastUnitStyle != GameModel.Instance.UnitStyle)
            {
                ApiManager.AnalyticsAPI.Track("Flow:Options:UnitStyleChanged:" + GameModel.Instance.UnitStyle, 1);
            }
            if(_lastTenHighestRank != GameModel.Instance.TenIsHighestRank)
            {
                string val = "OneIsHighestRank";
                if(GameModel.Instance.TenIsHighestRank)
                {
                    val = "TenIsHighestRank";
                }
                ApiManager.AnalyticsAPI.Track("Flow:Options:NumberingChanged:" + val, 1);
            }
        }
        SaveAndLoad.Instance.SaveAll();
        Close();
    }

    public void MainMenuPressed()
    {
        Debug.Log("MainMenuPressed");
        SaveAndLoad.Instance.SaveAll();
        Close();
    }

    public void ClosePressed()
    {
        Debug.Log ("ClosePressed");
        // Cancel path: puts back all five values taken in Show and closes without saving, undoing
        // the live edits.
        GameModel.Instance.UnitStyle = _lastUnitStyle;
        GameModel.Instance.TenIsHighestRank = _lastTenHighestRank;
        GameModel.Instance.DifficultyLevel = _lastValueDifficulty;
        GameModel.Instance.MuteMusic = _lastValueMusic;
        GameModel.Instance.MuteSFX = _lastValueSound;
        Close();
    }
}
