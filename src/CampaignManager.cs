using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using System;


public class CampaignManager : LevelManager
{
    public int campaignId = 0;
    public CampaignMap _campaignMap;
    public StoryManager _storyManager;

    private int _campaignLevel;

    private bool _animateCompletingLevel;
    private bool _levelEnded;

    private bool _showingStartCampaignMap;

    protected override void HandleListeners(bool add)
    {
        Debug.Log("CampaignManager; HandleListeners called");
        if (!_campaignMap)
        {
            _campaignMap = FindObjectOfType<CampaignMap>();
        }
        if (!_storyManager)
        {
            _storyManager = FindObjectOfType<StoryManager>();
        }

        if (add)
        {
            _campaignMap.OnLevelClicked += LevelClicked;
            _campaignMap.OnMainMenuClicked +=MainMenuClicked;
            _campaignMap.OnStartCredits += LoadCredits;
            _storyManager.OnStorySessionEnded += StorySessionEnded;
            interfaceManager.OnShowCampaignMapClicked += ShowCampaignMap;
        }
        else
        {
            if (_campaignMap != null)
            {
                _campaignMap.OnLevelClicked -= LevelClicked;
                _campaignMap.OnMainMenuClicked -= MainMenuClicked;
                _campaignMap.OnStartCredits -= LoadCredits;
            }
            if (_storyManager != null)
            {
                _storyManager.OnStorySessionEnded -= StorySessionEnded;
            }
            interfaceManager.OnShowCampaignMapClicked -= ShowCampaignMap;
        }

        base.HandleListeners(add);

    }
    protected override void PlayAmbience()
    {
        if (_campaignMap.IsShowing()) { return; }
        Debug.Log("PlayAmbience " + Application.loadedLevelName);
        if (Application.loadedLevelName.Contains("Campaign_0"))
        {
            Debug.Log("PlayAmbience @@@@@@@@@@@@@@@@");
            switch (Application.loadedLevelName)
            {
                case "Campaign_0_2":
                case "Campaign_0_3":
                case "Campaign_0_8":
                case "Campaign_0_9":
                    SoundEngine.Instance.PlayAudio("AmbienceDesert");
                    break;
                case "Campaign_0_4":
                case "Campaign_0_5":
                    SoundEngine.Instance.PlayAudio("AmbienceSnow");
                    break;
                case "Campaign_0_0":
                case "Campaign_0_1":
                case "Campaign_0_6":
                case "Campaign_0_7":
                    SoundEngine.Instance.PlayAudio("AmbienceGrass");
                    break;
            }


        }
        else if (Application.loadedLevelName.Contains("Campaign_1"))
        {
            switch (Application.loadedLevelName)
            {
                case "Campaign_1_6":
                case "Campaign_1_7":
                case "Campaign_1_8":
                    SoundEngine.Instance.PlayAudio("AmbienceDesert");
                    break;
                case "Campaign_1_11":
                case "Campaign_1_13":
                    SoundEngine.Instance.PlayAudio("AmbienceSnow");
                    break;
                case "Campaign_1_1":
                case "Campaign_1_3":
                case "Campaign_1_10":
                case "Campaign_1_12":
                case "Campaign_1_14":
                    SoundEngine.Instance.PlayAudio("AmbienceGrass");
                    break;
                case "Campaign_1_0":
                case "Campaign_1_2":
                case "Campaign_1_4":
                case "Campaign_1_5":
                case "Campaign_1_9":
                    SoundEngine.Instance.PlayAudio("AmbienceCity");
                    break;
            }
        }
    }

    protected override void StartLevelSounds()
    {

        // no sounds for now
    }

    protected override void LoadLevelData()
    {
        char[] delimiterChars = { '_' };
        string[] word = Application.loadedLevelName.Split(delimiterChars);

        string levelnumber = word[2];
        _campaignLevel = int.Parse(levelnumber);
        Debug.Log("LoadLevelData _campaignLevel= " + _campaignLevel +
            " last "+CampaignModel.Instance.LastPlayedCampaignLevel);

        if (_campaignLevel == CampaignModel.Instance.LastPlayedCampaignLevel)
        {
            SaveAndLoad.Instance.Load(CampaignModel.Instance.GetSaveKeyForCampaignLevel());
        }
        else
        { // we probably pressed retry during retrysave sequence
            // then we should NOT load
            GameModel.Instance.ResetValues();
        }
    }

    protected override void SaveLevelData()
    {
        if (_campaignMap.IsShowing() || LevelHasEnded()) { return; }
        SaveAndLoad.Instance.Save(CampaignModel.Instance.GetSaveKeyForCampaignLevel());
    }

    protected override void InitPlayers()
    {
        GameModel.Instance.HumanPlayerId = GameConstants.PLAYER_1_ID;
        GameModel.Instance.Player1 = PlayerTypes.HUMAN;
        GameModel.Instance.Player2 = PlayerTypes.AI;
        // create the player objects
        player1 = new HumanPlayer(GameConstants.PLAYER_1_ID);
        player2 = new AiPlayer(GameConstants.PLAYER_2_ID);

    }

    void LevelClicked(int level)
    {
        Debug.Log("LevelClicked " + level + " - " + CampaignModel.Instance.LastPlayedCampaignLevel + " - " + SaveAndLoad.Instance.HasKey("SaveKeyCampaignLevel"));
        if (CampaignModel.Instance.LastPlayedCampaignLevel == level && SaveAndLoad.Instance.HasKey(CampaignModel.Instance.GetSaveKeyForCampaignLevel()))
        {
            interfaceManager.ShowResumeMenu(CampaignModel.Instance.GetSaveKeyForCampaignLevel());
        }
        else
        {
            string campaignLevelName = "Campaign_" + CampaignModel.Instance.currCampaignId + "_" + level;
            Debug.Log("LevelClicked campaignLevelName= " + campaignLevelName);
            LoadLevel(campaignLevelName, true);
        }
    }

    void LoadCredits()
    {
        if (CampaignModel.Instance.currCampaignId == 1)
        {
            LoadLevel("Credits_1", true);
        }
        else
        {
            LoadLevel("Credits", true);
        }
    }


    protected override void StartLevel()
    {

        CampaignModel.Instance.currCampaignId = campaignId;
        GameModel.Instance.BattleFormationType = string.Empty; // so no formation will be preloaded

        ApiManager.AnalyticsAPI.Track("Game:Campaign" + CampaignModel.Instance.currCampaignId + ":" +
            StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":" +
            Application.loadedLevelName + "_Start");
        ApiManager.AnalyticsAPI.Track("Game:Campaign" + CampaignModel.Instance.currCampaignId + ":Total:" +
            Application.loadedLevelName + "_Start");
        if (GameModel.Instance.LastPlayedLevelName.Contains("Campaign_"))
        {
            if (GameModel.Instance.SavedBattleUnitSetupPlayer1 != null && GameModel.Instance.SavedBattleUnitSetupPlayer2 != null)
            {
                OnSetupGeneratedBothPlayers(-1, GameModel.Instance.SavedBattleUnitSetupPlayer1, GameModel.Instance.SavedBattleUnitSetupPlayer2, true);
                base.StartLevelSounds();
            }
            else
            {
                // pick setup according to level
                if (CampaignModel.Instance.currCampaignId == 0)
                {
                    GameModel.Instance.SetupIdPlayer1 = "campaign_red_" + _campaignLevel;
                    GameModel.Instance.SetupIdPlayer2 = "campaign_blue_" + _campaignLevel;
                }
                else
                {
                    GameModel.Instance.SetupIdPlayer1 = "campaign_red_" + _campaignLevel + "_" + CampaignModel.Instance.currCampaignId;
                    GameModel.Instance.SetupIdPlayer2 = "campaign_blue_" + _campaignLevel + "_" + CampaignModel.Instance.currCampaignId;
                }

                Debug.Log(" setup 1 " + GameModel.Instance.SetupIdPlayer1 + "  setup2= " + GameModel.Instance.SetupIdPlayer2);
                UnitSetupGenerator.Instance.GenerateDefinedSetupForBothPlayers(GameModel.Instance.SetupIdPlayer1, GameModel.Instance.SetupIdPlayer2);
                _campaignMap.DisableScroll(true);
                _storyManager.ShowStartLevelStory(_campaignLevel);
            }
            // # Level X - played - Champion
            string newGameEventKey = "camp_level_" + _campaignLevel + "_played";
            if (EventManager.Instance.GetTotalEventAmount(newGameEventKey)>0) {
                AchManager.Instance.RetryCampaignLevel();
            }
            EventManager.Instance.SetEventOccurred(newGameEventKey);

            CampaignModel.Instance.LastPlayedCampaignLevel = _campaignLevel;

        }
        else
        {
            _campaignMap.Show(_campaignLevel,true);
            interfaceManager.ShowMainMenuButton(true);
            _showingStartCampaignMap = true;
			interfaceManager.ShowPauseButton(false);
			interfaceManager.ShowGraveyardButton(false);
            Debug.Log("CampaignManager; StartLevel; CampaignModel.Instance.LastPlayedCampaignLevel = "+CampaignModel.Instance.LastPlayedCampaignLevel);
			if(CampaignModel.Instance.LastPlayedCampaignLevel == -1){
                _campaignMap.DisableScroll(true);
				_storyManager.ShowStartCampaignStory();
			}
			else{
                _campaignMap.NavigateTo(CampaignModel.Instance.LastPlayedCampaignLevel, 2, 0);
			}
			
        }



    }

    protected override void OnUnitMoved()
    {
        int totalSeconds = levelEndedWithTime;
        //Check for win-lose conditions
        switch (levelState)
        {
            case "player1Won":

                _levelEnded = true;
                _campaignMap.DisableScroll(true);
                _storyManager.ShowEndLevelStory(_campaignLevel, true);
                ApiManager.AnalyticsAPI.Track("Game:Campaign" +  CampaignModel.Instance.currCampaignId+":"+
                StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel)+":"+
                Application.loadedLevelName + "_End:Won:" + StrategoUtil.GetAnalyticsTimeString(totalSeconds));
                ApiManager.AnalyticsAPI.Track("Game:Campaign" +  CampaignModel.Instance.currCampaignId+":Total:"+
                Application.loadedLevelName + "_End:Won:" + StrategoUtil.GetAnalyticsTimeString(totalSeconds));
                break;
            case "player2Won":
                _levelEnded = true;
                _campaignMap.DisableScroll(true);
                _storyManager.ShowEndLevelStory(_campaignLevel, false);
                ApiManager.AnalyticsAPI.Track("Game:Campaign" +  CampaignModel.Instance.currCampaignId+":"+
                StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel)+":"+
                Application.loadedLevelName + "_End:Loss:" + StrategoUtil.GetAnalyticsTimeString(totalSeconds));
                ApiManager.AnalyticsAPI.Track("Game:Campaign" +  CampaignModel.Instance.currCampaignId+":Total:"+
                Application.loadedLevelName + "_End:Loss:" + StrategoUtil.GetAnalyticsTimeString(totalSeconds));

                break;
            case "tie":
                _levelEnded = true;
                _campaignMap.DisableScroll(true);
                _storyManager.ShowEndLevelStory(_campaignLevel, false);
                ApiManager.AnalyticsAPI.Track("Game:Campaign" +  CampaignModel.Instance.currCampaignId+":"+
                StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel)+":"+
                Application.loadedLevelName + "_End:Tie:" + StrategoUtil.GetAnalyticsTimeString(totalSeconds));
                ApiManager.AnalyticsAPI.Track("Game:Campaign" +  CampaignModel.Instance.currCampaignId+":Total:"+
                Application.loadedLevelName + "_End:Tie:" + StrategoUtil.GetAnalyticsTimeString(totalSeconds));
                break;
            default:
                // continue play
                base.OnUnitMoved();

                break;
        }
    }

    public void MainMenuClicked()
    {
        interfaceManager.MainMenuClicked();

    }

    protected override void ResetSaveData()
    {
        SaveAndLoad.Instance.Reset(CampaignModel.Instance.GetSaveKeyForCampaignLevel());
    }

    protected override void LevelEnded(string result)
    {
        if (result == "player1Won")
        {
            Debug.Log("LevelEnded GetCampaignLevelAmount= " + CampaignModel.Instance.GetCampaignLevelAmount());
            // unlock next level here
            if (!CampaignModel.Instance.GetCampaignLevelCompleted(_campaignLevel))
            {
                _animateCompletingLevel = true;
                CampaignModel.Instance.SetCampaignLevelCompleted(_campaignLevel, true);
            }
            if ((_campaignLevel + 1) < CampaignModel.Instance.GetCampaignLevelAmount())
            {
                if (CampaignModel.Instance.GetCampaignLevelLocked(_campaignLevel + 1))
                {
                    _animateCompletingLevel = true;
                    CampaignModel.Instance.SetCampaignLevelLocked(_campaignLevel + 1, false);
                    CampaignModel.Instance.LastPlayedCampaignLevel = _campaignLevel + 1;
                }
            }
            EventManager.Instance.SetEventOccurred(EventTypes.campaign_amount);
        }
        EventManager.Instance.SetEventOccurred(EventTypes.campaign_time_total, levelEndedWithTime);
    }

    protected override void RetryLevel()
    {
        int totalSeconds = (int)GameModel.Instance.LevelTime;
        SaveAndLoad.Instance.Reset(CampaignModel.Instance.GetSaveKeyForCampaignLevel());
        base.LoadLevel(Application.loadedLevelName, false);
        ApiManager.AnalyticsAPI.Track("Game:Campaign" +  CampaignModel.Instance.currCampaignId+":"+
        StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel)+":"+
        Application.loadedLevelName + "_End:Retry:" + StrategoUtil.GetAnalyticsTimeString(totalSeconds));
        ApiManager.AnalyticsAPI.Track("Game:Campaign" +  CampaignModel.Instance.currCampaignId+":Total:"+
        Application.loadedLevelName + "_End:Retry:" + StrategoUtil.GetAnalyticsTimeString(totalSeconds));

    }

    void ShowCampaignMap()
    {
        _campaignMap.Show(_campaignLevel);
        interfaceManager.ShowMainMenuButton(true);
        Debug.Log("ShowCampaignMap " + _animateCompletingLevel);
		interfaceManager.ShowPauseButton (false);
		interfaceManager.ShowGraveyardButton (false);
        if (_animateCompletingLevel)
        {
            _campaignMap.AnimateCompletingLevel(_campaignLevel);
        }
    }

    void StorySessionEnded()
    {
        _campaignMap.EnableScroll();
        if (_levelEnded)
        {
            if ((GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID && levelState == "player1Won") ||
                (GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_2_ID && levelState == "player2Won"))
            {
                // Done - Level 1,2 ..10 - Campaign

                AchManager.Instance.SetCampLevelCompleted(_campaignLevel, levelEndedWithTotalMoves);

                AchManager.Instance.SetLevelCompleted(levelEndedWithTotalMoves);

            }
            interfaceManager.ShowVictoryDefeatMenu(levelState, levelEndedWithTime,
                    levelEndedWithTotalMoves, levelEndedWithUnitsCaptured,
                    levelEndedWithBombsDefused, levelEndedWithHighestRankKilled);
            ResetLevelEvents();
        }
        else if (_showingStartCampaignMap)
        {
            _campaignMap.NavigateTo(0, 2, 0);
        }
		else{
			base.StartLevelSounds();
		}
    }

}
