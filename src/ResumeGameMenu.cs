/*
 * Prompt for a stored game: Show remembers the save key, and the buttons resume that save, start
 * over with it, or just close. Both actions go through the scene's InterfaceManager, found once in
 * Awake.
 */
using UnityEngine;

public class ResumeGameMenu : MenuBase {

    private string _saveKey;

    private InterfaceManager interfaceManager;

    void Awake()
    {
        interfaceManager = FindObjectOfType<InterfaceManager>();
    }

    void Start()
    {
    }

    void Update()
    {

    }

    public void Show(string saveKey)
    {
        _saveKey = saveKey;
        Open();

    }

    public void OnExitPressed()
    {
        Close();
    }

    public void OnResumePressed()
    {
        interfaceManager.ResumeGame(_saveKey);
        Close();
    }

    public void OnNewPressed()
    {
        interfaceManager.NewGame(_saveKey);
        // Starting over on a campaign, second campaign or battle save is logged as stopped, once
        // under the current difficulty and once under Total; any other key logs nothing.
        if(_saveKey == "SaveKeyCampaignLevel")
        {
            ApiManager.AnalyticsAPI.Track("Game:Campaign:" +  StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Stopped", 1);
            ApiManager.AnalyticsAPI.Track("Game:Campaign:" + "Total:End:Stopped", 1);
        }
        else if(_saveKey == "SaveKeyCampaign1Level")
        {
            ApiManager.AnalyticsAPI.Track("Game:Campaign2:" +  StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Stopped", 1);
            ApiManager.AnalyticsAPI.Track("Game:Campaign2:" + "Total:End:Stopped", 1);
        }
        else if(_saveKey == "SaveKeyBattleLevel")
        {
            ApiManager.AnalyticsAPI.Track("Game:Battle:" +  StrategoUtil.GetDifficultyString(GameModel.Instance.DifficultyLevel) + ":End:Stopped", 1);
            ApiManager.AnalyticsAPI.Track("Game:Battle:" + "Total:End:Stopped", 1);
        }
        Close();
    }
}
