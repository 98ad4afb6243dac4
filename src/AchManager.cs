/*
 * Tracks achievement progress for the game and syncs it with a platform social API. Game code
 * reports events through UnitCaptured, UnitLossed, RetryCampaignLevel and the Set...Completed
 * methods. Each of these turns an event into an achievement name and an amount and passes it to
 * ProcessAchievementType. That method updates the serialized AchInfoObjects list, raises
 * OnShowNotification on completion, and pushes completion or progress to ApiManager.SocialAPI.
 * Per-level counters live in fields and arrays that Init resets, and Init must run before any
 * capture or loss is reported. Local state is saved and restored as JSON keyed by achievement id,
 * and OnAchievementsLoaded reconciles it with achievements loaded from the server.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchManager : MonoBehaviour
{
    /// <summary>
    /// Raised once for each achievement that ProcessAchievementType completes; AchNotification
    /// subscribes to it to queue a banner.
    /// </summary>
    public delegate void ShowNotificationDelegate(AchInfoObject achInfoObject);
    public ShowNotificationDelegate OnShowNotification;
    /// <summary>
    /// Static flag set by the first instance to wake, so every later AchManager destroys its own
    /// GameObject in Awake; unlike AppManager, no DontDestroyOnLoad is called here.
    /// </summary>
    static private bool created = false;
    private static AchManager m_Singleton;

    /// <summary>
    /// Each entry is matched by its achievementType name in ProcessAchievementType, by id in save
    /// data, and by id or gid against the social API.
    /// </summary>
    public List<AchInfoObject> AchInfoObjects;

    private int unitsKilledByMarshal; // Skip the 9
    /// <summary>
    /// Unbroken bomb-defuse streak per miner, indexed by the miner's unit id; Init sizes it to 80,
    /// so ids must fall in 0..79 and Init must run before any capture.
    /// </summary>
    private int[] bombsDefusedByMiner;
    /// <summary>
    /// Units killed by each enemy bomb, indexed by that bomb's unit id, with the same 80-slot bound
    /// and the same need for Init.
    /// </summary>
    private int[] unitsKilledByBomb;
    /// <summary>
    /// Bombs taken this level by the player's miners; only Init sets it back to 0.
    /// </summary>
    private int bombsDefused = 0;

    public static AchManager Instance
    {
        get
        {
            return m_Singleton;
        }
    }

    protected void Awake()
    {
        if (!created)
        {
            m_Singleton = this;
            created = true;
        }
        else
        {
            Destroy(transform.gameObject);
            return;
        }
    }

    public void Init()
    {
        // Resets every per-level counter; the arrays are replaced with new ones, so earlier counts
        // are dropped.
        unitsKilledByMarshal = 0;
        bombsDefusedByMiner = new int[80];
        unitsKilledByBomb = new int[80];
        bombsDefused = 0;
    }

    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // On resume (pause is false) achievements are requested from the social API again.
            ApiManager.SocialAPI.LoadAchievements();
        }
    }

    private int count;

    private void Update()
    {
        // The keys below are a debug build's shortcuts to achievement progress.
        if (!Debug.isDebugBuild)
        {
            return;
        }
        if (Input.GetKeyDown("q"))
        {
            ProcessAchievementType(AchType.BATTLES_WON, 1);
        }
        if (Input.GetKeyDown("w"))
        {
            ProcessAchievementType(AchType.BOMBS_DEFUSED, 1);
        }
        if (Input.GetKeyDown("e"))
        {
            ProcessAchievementType(AchType.CAMP_LEVEL_PLAYED, 1);
        }
    }

    public void RetryCampaignLevel()
    {
        // A retry counts as one more campaign level played.
        ProcessAchievementType(AchType.CAMP_LEVEL_PLAYED, 1);
    }

    private void ShowNotification(string achId)
    {
        // Fires the notification for every entry whose id equals achId, so duplicate ids show more
        // than once.
        for (int i = 0; i < AchInfoObjects.Count; i++)
        {
            if (AchInfoObjects[i].id == achId)
            {
                ShowNotification(AchInfoObjects[i]);
            }
        }
    }

    private void ShowNotification(AchInfoObject achInfoObject)
    {
        Debug.Log("ShowNotification " + achInfoObject.id);
        // With no subscriber the completion still reaches the social API through
        // CompleteAchievement; only the banner is skipped.
        if (OnShowNotification != null)
        {
            OnShowNotification.Invoke(achInfoObject);
        }
    }

    /// <summary>
    /// yourRank is the capturing unit; the switch handles spy, miner and marshal captures, and the
    /// bomb check after it runs for every rank.
    /// </summary>
    public void UnitCaptured(int yourUnitId, int yourRank, int enemyRank)
    {
        // Your Unit rank
        switch (yourRank)
        {
            case StrategoConstants.SPY_RANK: // spy
                if (enemyRank == StrategoConstants.MARSHAL_RANK)
                {
                    ProcessAchievementType(AchType.SPY_KILLS_MARSHAL, 1);
                }
                else if (enemyRank == StrategoConstants.FLAG_RANK)
                {
                    ProcessAchievementType(AchType.SPY_KILLS_FLAG, 1);
                }
                else if (enemyRank == StrategoConstants.SPY_RANK)
                {
                    ProcessAchievementType(AchType.SPY_KILLS_SPY, 1);
                }
                break;
            case StrategoConstants.MINER_RANK: // miner
                if (enemyRank == StrategoConstants.BOMB_RANK)
                {
                    // bombsDefused is passed as a running total rather than an increment, so the
                    // third defuse in a level passes 3.
                    bombsDefused++;
                    ProcessAchievementType(AchType.BOMBS_DEFUSED_PER_LEVEL, bombsDefused);

                    // A miner's count grows with each bomb it takes and drops to 0 on any non-bomb
                    // capture, so the amount passed is that miner's current streak.
                    bombsDefusedByMiner[yourUnitId]++;
                    ProcessAchievementType(AchType.BOMBS_DEFUSED_BY_SAME_MINER, bombsDefusedByMiner[yourUnitId]);
                }
                else
                {
                    bombsDefusedByMiner[yourUnitId] = 0;
                }
                break;
            case StrategoConstants.MARSHAL_RANK: // marshal
                if (enemyRank == StrategoConstants.SPY_RANK)  // spy
                {
                    ProcessAchievementType(AchType.MARSHALL_KILLS_SPY, 1);
                }
                // Every marshal capture counts, a spy included, and the running total is passed as
                // the amount.
                unitsKilledByMarshal++;
                ProcessAchievementType(AchType.UNITS_KILLED_BY_MARSHAL, unitsKilledByMarshal);
                break;
            default:
                break;
        }

        // Enemy unit rank
        if (enemyRank == StrategoConstants.BOMB_RANK)
        {
            // Counts a bomb capture by any rank one at a time, alongside the miner tallies above.
            ProcessAchievementType(AchType.BOMBS_DEFUSED, 1);
        }
    }

    /// <summary>
    /// Reports a player unit lost to enemyUnitId; only losses to a bomb feed achievements.
    /// </summary>
    public void UnitLossed(int enemyUnitId, int enemyRank, int yourRank)
    {
        Debug.Log("AchManager UnitLossed enemyUnitId= " + enemyUnitId + " yourRank= " + yourRank + " enemyRank= " + enemyRank);

        // Enemy unit rank
        switch (enemyRank)
        {
            case StrategoConstants.BOMB_RANK: // Bump
                if (yourRank == StrategoConstants.MARSHAL_RANK)
                {
                    ProcessAchievementType(AchType.MARSHAL_KILLED_BY_BOMB, 1);
                }
                // Each bomb's own tally is passed as the amount, so a bomb that has now taken two
                // units passes 2.
                unitsKilledByBomb[enemyUnitId]++;
                ProcessAchievementType(AchType.UNITS_KILLED_BY_SAME_BOMB, unitsKilledByBomb[enemyUnitId]);

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// steps is optional, and with 0 or less the steps achievement is skipped.
    /// </summary>
    public void SetLevelCompleted(int steps = 0)
    {
        Debug.Log("AchManager SetLevelCompleted ");
        // Check the number marshal and the number of spies

        if (StrategoAPI.Instance.GetUnitAmountRemaining(GameModel.Instance.HumanPlayerId, StrategoConstants.MARSHAL_RANK) == 1 &&
            StrategoAPI.Instance.GetUnitAmountRemaining(GameModel.Instance.HumanPlayerId, StrategoConstants.SPY_RANK) == 1)
        {
            // Requires exactly one marshal and exactly one spy of the human player still on the
            // board.
            ProcessAchievementType(AchType.KEPT_MARSHAL_AND_SPY_ALIVE, 1);
        }

        // Check the number Enemy flag
        if (StrategoAPI.Instance.GetUnitAmountRemaining(GameModel.Instance.EnemyPlayerId, StrategoConstants.FLAG_RANK) == 1 &&
            StrategoAPI.Instance.GetUnitsRemaining(GameModel.Instance.EnemyPlayerId) == 1)
        {
            // Awarded when the enemy's flag is its only remaining unit.
            ProcessAchievementType(AchType.ONLY_FLAG_REMAINS, 1);
        }

        // The name is built from the formation type, so a type that prints as AGG gives
        // ACH_WINSETUP_AGG; it matches only entries whose achievementType enum name is exactly
        // that string.
        ProcessAchievementType("ACH_WINSETUP_" + GameModel.Instance.BattleFormationType, 1);

        // Counts completed entries whose id contains any of the three setup prefixes; the award
        // for all of them needs exactly six, and the count includes a completion from the line
        // above.
        int completedAchievements = 0;
        for (int i = 0; i < AchInfoObjects.Count; i++)
        {
            if (AchInfoObjects[i].id.Contains("ACH_WINSETUP_AGG") || AchInfoObjects[i].id.Contains("ACH_WINSETUP_BAL") || AchInfoObjects[i].id.Contains("ACH_WINSETUP_DEF"))
            {
                if (AchInfoObjects[i].completed)
                {
                    completedAchievements++;
                }
            }
        }

        if (completedAchievements == 6)
        {
            ProcessAchievementType(AchType.ACH_WINSETUP_ALL, 1);
        }

        if (steps > 0)
        {
            // Steps are passed negated, so the amount falls as the steps rise: with currentAmount
            // 0 and a targetAmount of -50, 40 steps gives -40, which reaches the target and
            // completes.
            ProcessAchievementType(AchType.STEPS_TO_CAPTURE_THE_FLAG, -steps);
        }

        if (GameModel.Instance.IsBattle)
        {
            // Battles won counts only when the game model is in battle mode.
            ProcessAchievementType(AchType.BATTLES_WON, 1);
        }
    }


    public void SetQuickLevelCompleted()
    {
        ProcessAchievementType(AchType.QUICK_LEVEL_COMPLETED, 1);
        // Flawless means the human player has lost no units at all.
        if (StrategoAPI.Instance.GetUnitsLossed(GameModel.Instance.HumanPlayerId) == 0)
        {
            ProcessAchievementType(AchType.QUICK_LEVEL_COMPLETED_FLAW, 1);
        }
    }

    public void SetTutorialCompleted()
    {
        ProcessAchievementType(AchType.TUTORIAL_COMPLETED, 1);
    }

    public void SetCampLevelCompleted(int level, int steps = 0)
    {
        Debug.Log("AchManager SetCampLevelCompleted level=  " + level + " HumanPlayerId= " + GameModel.Instance.HumanPlayerId + " UnitsLossed= " + -StrategoAPI.Instance.GetUnitsLossed(GameModel.Instance.HumanPlayerId) + " bombsDefused= " + bombsDefused);
        // Level 3 checks that exactly one bomb was defused since the last Init.
        if (level == 3) // level 3
        {
            if (bombsDefused == 1)
            {
                ProcessAchievementType(AchType.CAMP_LEVEL_3_KILL_1_BOMB, 1);
            }
        }

        // The base name gets the suffixes _REMAINING, _COMPLETED and _FLAW; _REMAINING receives
        // the number of units still alive as its amount, so 12 units left passes 12.
        string campaignLevelName = GetCampaignLevelName(level);

        // Player units remaining
        ProcessAchievementType(campaignLevelName + "_REMAINING", StrategoAPI.Instance.GetUnitsRemaining(GameModel.Instance.HumanPlayerId));

        // Level completed
        ProcessAchievementType(campaignLevelName + "_COMPLETED", 1);

        // No unit lossed
        if (StrategoAPI.Instance.GetUnitsLossed(GameModel.Instance.HumanPlayerId) == 0)
        {
            ProcessAchievementType(campaignLevelName + "_FLAW", 1);
        }
    }

    private string GetCampaignLevelName(int level)
    {
        string campaignLevelName = "CAMP_LEVEL_" + level;
        // Campaign 0 keeps the short form, so level 3 gives CAMP_LEVEL_3, while campaign 2 level 3
        // gives CAMP_2_LEVEL_3.
        if (CampaignModel.Instance.currCampaignId > 0)
        {
            campaignLevelName = "CAMP_" + CampaignModel.Instance.currCampaignId + "_LEVEL_" + level;
        }
        return campaignLevelName;
    }

    public void ProcessAchievementType(AchType achType, int totalAmount)
    {
        // The enum name is the lookup key, so both overloads match entries the same way.
        ProcessAchievementType(achType.ToString(), totalAmount);
    }

    public void ProcessAchievementType(string achType, int incremental)
    {
        // Applies the amount to every uncompleted entry whose achievementType name equals achType.
        // The loop has no break, so entries that share a type but have different targets all
        // advance together; completed entries are ignored.
        int total = AchInfoObjects.Count;
        int newAmount = 0;

        AchInfoObject achInfoObject = null;
        for (int i = 0; i < total; i++)
        {
            achInfoObject = AchInfoObjects[i];
            if (achInfoObject.achievementType.ToString() == achType && achInfoObject.completed == false)
            {
                newAmount = achInfoObject.currentAmount;
                newAmount += incremental;
                // Reaching the target clamps currentAmount to targetAmount before completing, so
                // currentAmount 4, target 5 and increment 3 stores 5, not 7; the notification
                // fires before the social API call.
                if (newAmount >= achInfoObject.targetAmount)
                {
                    achInfoObject.currentAmount = achInfoObject.targetAmount;
                    achInfoObject.completed = true;
                    ShowNotification(achInfoObject);
                    CompleteAchievement(achInfoObject);
                }
                else
                {
                    // With noProgress set, currentAmount never moves below the target, so each
                    // call compares only the amount passed in; a running total such as
                    // bombsDefused then completes once it alone reaches targetAmount.
                    if (achInfoObject.noProgress == false)
                    {
                        achInfoObject.currentAmount += incremental;
                        // Only the increment is sent to the social API, not the new total.
                        SetProgressAchievement(achInfoObject, incremental);
                    }
                }
            }
        }
    }

    public JSONObject GetDataToSave()
    {
        // Builds one object per entry, keyed by id and holding completed and currentAmount;
        // SetSavedData reads the same shape back.
        JSONObject jsonOut = new JSONObject();
        for (int i = 0; i < AchInfoObjects.Count; i++)
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject.AddField("completed", AchInfoObjects[i].completed);
            jsonObject.AddField("currentAmount", AchInfoObjects[i].currentAmount);
            jsonOut.AddField(AchInfoObjects[i].id, jsonObject);
        }

        return jsonOut;
    }

    public void SetSavedData(JSONObject jsonObject)
    {
        // Null or JSON-null input leaves the current state untouched.
        if (jsonObject == null || jsonObject.IsNull)
        {
            return;
        }

        for (int i = 0; i < AchInfoObjects.Count; i++)
        {
            // Entries missing from the save keep their in-memory values; currentAmount is read as
            // a number and truncated to int.
            if (jsonObject.HasField(AchInfoObjects[i].id))
            {
                JSONObject jsonLevel = jsonObject[AchInfoObjects[i].id];
                AchInfoObjects[i].completed = jsonLevel["completed"].b;
                AchInfoObjects[i].currentAmount = (int)jsonLevel["currentAmount"].n;
            }
        }
    }

    #region Social API

    public bool GetAchievementsAvailable()
    {
        return ApiManager.SocialAPI.GetAchievementsAvailable();
    }

    public void OnAchievementsLoaded(List<AchievementVO> loadedAchievements)
    {
        // A null or empty list changes nothing, and unsynced local state is not pushed either.
        if (loadedAchievements == null || loadedAchievements.Count == 0)
        {
            return;
        }

        for (int i = 0; i < AchInfoObjects.Count; i++)
        {
            // Each local entry is reconciled against the loaded list; matching is by id on Amazon
            // and by gid elsewhere.
            RestoreAchievementAndroid(AchInfoObjects[i], loadedAchievements);
        }
    }

    private void RestoreAchievementAndroid(AchInfoObject achInfoObject, List<AchievementVO> loadedAchievements)
    {
        bool foundAchievement = false;

        for (int i = 0; i < loadedAchievements.Count; i++)
        {
            // && binds tighter than ||, so this reads as (Amazon and the id matches) or (not
            // Amazon and the gid matches).
            if (GameModel.Instance.IsAmazon && loadedAchievements[i].id == achInfoObject.id || !GameModel.Instance.IsAmazon && loadedAchievements[i].id == achInfoObject.gid)
            {
                // Completion only moves forward: a server completion marks the entry complete
                // locally, and a local completion the server lacks is pushed to it.
                if (achInfoObject.completed != loadedAchievements[i].completed)
                {
                    if (loadedAchievements[i].completed)
                    {
                        achInfoObject.completed = true;
                    }
                    else if (achInfoObject.completed)
                    {
                        CompleteAchievement(achInfoObject);
                    }
                }
                // Progress achievement
                if (!achInfoObject.completed && !loadedAchievements[i].completed
                    && achInfoObject.currentAmount != loadedAchievements[i].currentAmount)
                {
                    // Progress is merged toward the larger value: a higher server amount is
                    // adopted, and a higher local amount is sent as the difference, so local 7 and
                    // server 4 sends 3.
                    if (loadedAchievements[i].currentAmount > achInfoObject.currentAmount)
                    {
                        achInfoObject.currentAmount = loadedAchievements[i].currentAmount;
                    }
                    else
                    {
                        int incremental = achInfoObject.currentAmount - loadedAchievements[i].currentAmount;
                        SetProgressAchievement(achInfoObject, incremental);
                    }
                }
                foundAchievement = true;
                break;
            }
        }

        // An entry the server did not list, with a nonzero target, has its whole local state
        // pushed: completion if it is completed, otherwise the full currentAmount as one
        // increment.
        if (!foundAchievement)
        {
            if (achInfoObject.targetAmount != 0)
            {
                if (achInfoObject.completed)
                {
                    CompleteAchievement(achInfoObject);
                }
                else
                {
                    if (achInfoObject.currentAmount > 0)
                    {
                        SetProgressAchievement(achInfoObject, achInfoObject.currentAmount);
                    }
                }

            }
        }
    }

    private void RestoreAchievementIOS(AchInfoObject achInfoObject, List<AchievementVO> loadedAchievements)
    {
        bool foundAchievement = false;

        for (int i = 0; i < loadedAchievements.Count; i++)
        {
            // Matches loaded ids that carry the STR_ prefix, and reads progress as a percentage
            // instead of an amount.
            if (loadedAchievements[i].id == "STR_" + achInfoObject.id)
            {
                if (achInfoObject.completed != loadedAchievements[i].completed)
                {
                    if (loadedAchievements[i].completed)
                    {
                        achInfoObject.completed = true;
                    }
                    else if (achInfoObject.completed)
                    {
                        CompleteAchievement(achInfoObject);
                    }
                }

                // Progress achievement
                if (!achInfoObject.completed && !loadedAchievements[i].completed)
                {
                    // The percentage becomes an amount, so 40 percent of a target of 5 rounds to
                    // 2.
                    int loadedAmount = Mathf.RoundToInt(loadedAchievements[i].currentPerc / 100f * achInfoObject.targetAmount);
                    if (achInfoObject.currentAmount != loadedAmount)
                    {
                        if (loadedAmount > achInfoObject.currentAmount)
                        {
                            achInfoObject.currentAmount = loadedAmount;
                        }
                        else
                        {
                            int incremental = achInfoObject.currentAmount - loadedAmount;
                            SetProgressAchievement(achInfoObject, incremental);
                        }
                    }
                }

                foundAchievement = true;
                break;
            }
        }

        if (!foundAchievement)
        {
            if (achInfoObject.targetAmount != 0)
            {
                if (achInfoObject.completed)
                {
                    CompleteAchievement(achInfoObject);
                }
                else
                {
                    // We do this because this achievent may be completed (offline) but at that time player was not connected it
                    if (achInfoObject.currentAmount > 0)
                    {
                        SetProgressAchievement(achInfoObject, achInfoObject.currentAmount);
                    }
                }
            }
        }
    }

    public void ResetAllAchievements()
    {
        // Clears every entry locally, then the stored save under SaveKeyAchievements, then the
        // server's achievements.
        for (int i = 0; i < AchInfoObjects.Count; i++)
        {
            AchInfoObjects[i].currentAmount = 0;
            AchInfoObjects[i].completed = false;
        }
        ApiManager.StorageAPI.ResetData("SaveKeyAchievements");
        ApiManager.SocialAPI.AchievementResetAll();
    }

    private void CompleteAchievement(AchInfoObject achInfoObject)
    {
        // Amazon uses the entry's id and every other platform its gid; SetProgressAchievement
        // picks the id the same way.
        if (GameModel.Instance.IsAmazon)
        {
            ApiManager.SocialAPI.AchievementCompleted(achInfoObject.id);
        }
        else
        {
            ApiManager.SocialAPI.AchievementCompleted(achInfoObject.gid);
        }
    }

    private void SetProgressAchievement(AchInfoObject achInfoObject, int incremental)
    {
        if (GameModel.Instance.IsAmazon)
        {
            ApiManager.SocialAPI.AchievementSetProgress(achInfoObject.id, incremental, 0);
        }
        else
        {
            ApiManager.SocialAPI.AchievementSetProgress(achInfoObject.gid, incremental, 0);
        }
    }


    #endregion
}
