/*
 * End-of-game screen. Show takes the level state and the match figures, picks the red or blue
 * banner from the human player's id, and sets victory, defeat or draw texts and sound relative to
 * that player. It then fills the stats and labels the red button. The red button reloads the
 * scene, opens the campaign map or retries; the blue one calls OnMainMenuClicked. Both close the
 * menu before calling out.
 */
using UnityEngine;

public class VictoryDefeatMenu : MenuBase
{

    public delegate void LoadLevelDelegate(string levelName, bool save);
    public LoadLevelDelegate OnLoadLevel;
    public delegate void MainMenuClickedDelegate();
    public MainMenuClickedDelegate OnMainMenuClicked;
    public delegate void ShowCampaignMapClickedDelegate();
    public ShowCampaignMapClickedDelegate OnShowCampaignMapClicked;

    public MultiLanguageComponent textBanner;
    public MultiLanguageComponent textTitle;
    public MultiLanguageComponent textTotalTimeValue;
    public MultiLanguageComponent textTotalMovesValue;
    public MultiLanguageComponent textUnitsCapturedValue;
    public MultiLanguageComponent textBombsDiffusedValue;
    public MultiLanguageComponent textHighestRankKilledValue;
    public Transform bannerRed;
    public Transform bannerBlue;
    /// <summary>
    /// Kept from Show so the red button's label and action can depend on how the level ended.
    /// </summary>
    private string _levelState;

    public void Show(string levelState, int totalTime, int totalMoves, int unitsCaptured, int bombsDefused, int highestRankKilled)
    {
        Open();

        _levelState = levelState;

        // Player 1 gets the red banner; any other id gets the blue one.
        if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID)
        {
            bannerRed.gameObject.SetActive(true);
            bannerBlue.gameObject.SetActive(false);
        }
        else
        {
            bannerRed.gameObject.SetActive(false);
            bannerBlue.gameObject.SetActive(true);
        }

        switch (levelState)
        {
            // The state names the winner by player id, so player1Won counts as a victory only when
            // the human is player 1; a human player 2 sees DEFEAT here.
            case "player1Won":
                if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID)
                {
                    textBanner.ShowTextWithIds("VICTORY", new LanguageObject(true, string.Empty, string.Empty));
                    textTitle.ShowTextWithIds("LEVEL_RESULT_WON", new LanguageObject(true, string.Empty, string.Empty));
                    SoundEngine.Instance.PlayAudio("BattleEndWon");
                }
                else
                {
                    textBanner.ShowTextWithIds("DEFEAT", new LanguageObject(true, string.Empty, string.Empty));
                    textTitle.ShowTextWithIds("LEVEL_RESULT_LOSE", new LanguageObject(true, string.Empty, string.Empty));
                    SoundEngine.Instance.PlayAudio("BattleEndLoss");
                }
               
                break;
            case "player2Won":
                if (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_2_ID)
                {
                    textBanner.ShowTextWithIds("VICTORY", new LanguageObject(true, string.Empty, string.Empty));
                    textTitle.ShowTextWithIds("LEVEL_RESULT_WON", new LanguageObject(true, string.Empty, string.Empty));
                    SoundEngine.Instance.PlayAudio("BattleEndWon");
                }
                else
                {
                    textBanner.ShowTextWithIds("DEFEAT", new LanguageObject(true, string.Empty, string.Empty));
                    textTitle.ShowTextWithIds("LEVEL_RESULT_LOSE", new LanguageObject(true, string.Empty, string.Empty));
                    SoundEngine.Instance.PlayAudio("BattleEndLoss");
                }
                
                break;
            case "tie":
                textBanner.ShowTextWithIds("DRAW", new LanguageObject(true, string.Empty, string.Empty));
                textTitle.ShowTextWithIds("LEVEL_RESULT_DRAW", new LanguageObject(true, string.Empty, string.Empty));
                SoundEngine.Instance.PlayAudio("BattleEndDraw");
                break;
            // An unknown state leaves the banner and title texts unchanged and plays no sound.
            default:
                break;
        }

        textTotalTimeValue.ShowText(StrategoUtil.GetTimeString(totalTime), null);
        textTotalMovesValue.ShowText(totalMoves.ToString(), null);
        textUnitsCapturedValue.ShowText(unitsCaptured.ToString(), null);
        textBombsDiffusedValue.ShowText(bombsDefused.ToString(), null);
        // A negative rank shows "-". Otherwise the rank builds a localized text id, e.g. 3 becomes
        // UNIT_3.
        if (highestRankKilled >= 0)
        {
            textHighestRankKilledValue.ShowTextWithIds("UNIT_" + highestRankKilled, null);
        }
        else
        {
            textHighestRankKilledValue.ShowText("-", null);
        }

        SetTextsOnButtons();
    }

    private void SetTextsOnButtons()
    {
        // In a scene whose name contains Campaign_, a player 1 win offers NEXT and any other
        // outcome RETRY; every other scene offers BATTLE.
        if (Application.loadedLevelName.Contains("Campaign_"))
        {
            if (_levelState == "player1Won")
            {
                redButton.transform.FindChild("Text").GetComponent<MultiLanguageComponent>().ShowTextWithIds("NEXT", true);
            }
            else
            {
                redButton.transform.FindChild("Text").GetComponent<MultiLanguageComponent>().ShowTextWithIds("RETRY", true);
            }
        }
        else
        {
            redButton.transform.FindChild("Text").GetComponent<MultiLanguageComponent>().ShowTextWithIds("BATTLE", true);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBlueButtonClicked()
    {
        Close();
        if (OnMainMenuClicked != null)
        {
            OnMainMenuClicked();
        }
    }

    public void OnRedButtonClicked()
    {
        Close();
        // Battle and quick battle always reload the current scene. In a campaign, a player 1 win
        // opens the map and any other outcome reloads the level to retry, matching the labels from
        // SetTextsOnButtons.
        if (GameModel.Instance.IsBattle || GameModel.Instance.IsQuickBattle)
        {
            if (OnLoadLevel != null)
            {
                OnLoadLevel(Application.loadedLevelName, true);
            }
        }
        else if (_levelState == "player1Won")
        {
            if (OnShowCampaignMapClicked != null)
            {
                OnShowCampaignMapClicked();
            }
        }
        else
        {
            if (OnLoadLevel != null)
            {
                OnLoadLevel(Application.loadedLevelName, true);
            }
        }
    }
}
