/*
 * Statistics screen filled from EventManager totals each time Show runs. Wins, losses and draws
 * are each summed over the three difficulty events and written into the Diff2 text fields. Battle
 * and campaign times go through the shared time formatter, and the remaining counters are shown as
 * plain numbers.
 */
using UnityEngine;

public class StatisticsMenu : MenuBase
{
    public MultiLanguageComponent textWinsDiff1Value;
    public MultiLanguageComponent textWinsDiff2Value;
    public MultiLanguageComponent textWinsDiff3Value;

    public MultiLanguageComponent textLossesDiff1Value;
    public MultiLanguageComponent textLossesDiff2Value;
    public MultiLanguageComponent textLossesDiff3Value;

    public MultiLanguageComponent textDrawsDiff1Value;
    public MultiLanguageComponent textDrawsDiff2Value;
    public MultiLanguageComponent textDrawsDiff3Value;

    public MultiLanguageComponent textBattleTotalValue;
    public MultiLanguageComponent textBattleAverageValue;
    public MultiLanguageComponent textFastestBattleValue;

    public MultiLanguageComponent textCampaignTotalValue;
    public MultiLanguageComponent textMissionsCompletedValue;
    public MultiLanguageComponent textMashalKilledBySpyValue;
    public MultiLanguageComponent textBombsDefusedValue;
    public MultiLanguageComponent textTotalStepsValue;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show()
    {
        // Texts are filled after opening on every call, so the figures are current whenever the
        // menu is shown.
        Open();

        // Example: 3, 5 and 2 wins on the three difficulty events display as 10.
        int wins = EventManager.Instance.GetTotalEventAmount("win_diff_1") +
                   EventManager.Instance.GetTotalEventAmount("win_diff_2") +
                   EventManager.Instance.GetTotalEventAmount("win_diff_3");
        textWinsDiff2Value.ShowText(wins.ToString(), null);

        int losses = EventManager.Instance.GetTotalEventAmount("loss_diff_1") +
                     EventManager.Instance.GetTotalEventAmount("loss_diff_2") +
                     EventManager.Instance.GetTotalEventAmount("loss_diff_3");
        textLossesDiff2Value.ShowText(losses.ToString(), null);

        int draws = EventManager.Instance.GetTotalEventAmount("draw_diff_1") +
                    EventManager.Instance.GetTotalEventAmount("draw_diff_2") +
                    EventManager.Instance.GetTotalEventAmount("draw_diff_3");
        textDrawsDiff2Value.ShowText(draws.ToString(), null);

        // The stored totals are passed unchanged to StrategoUtil.GetTimeString, which sets both
        // their unit and their format.
        int time = EventManager.Instance.GetTotalEventAmount(EventTypes.battle_time_total);
        textBattleTotalValue.ShowText(GetTimeString(time), null);

        // With no battles recorded the average shows zero instead of dividing by zero. Otherwise
        // it is total time over battle count, e.g. 600 over 4 gives 150.
        if (EventManager.Instance.GetTotalEventAmount(EventTypes.battle_amount) == 0)
        {
            time = 0;
        }
        else
        {
            time = Mathf.RoundToInt(EventManager.Instance.GetTotalEventAmount(EventTypes.battle_time_total) / EventManager.Instance.GetTotalEventAmount(EventTypes.battle_amount));
        }
        textBattleAverageValue.ShowText(GetTimeString(time), null);

        time = EventManager.Instance.GetTotalEventAmount(EventTypes.battle_time_fastest);
        textFastestBattleValue.ShowText(GetTimeString(time), null);

        time = EventManager.Instance.GetTotalEventAmount(EventTypes.campaign_time_total);
        textCampaignTotalValue.ShowText(GetTimeString(time), null);

        textMissionsCompletedValue.ShowText(GetValue(EventTypes.campaign_amount), null);
        textMashalKilledBySpyValue.ShowText(GetValue(EventTypes.marshal_killes_by_spy), null);

        // The bombs-defused count is read from the capture event named after the bomb rank, so it
        // goes through the string overload.
        string bombsCapturedEventType = "unit_" + StrategoConstants.BOMB_RANK + "_captured";
        textBombsDefusedValue.ShowText(EventManager.Instance.GetTotalEventAmount(bombsCapturedEventType).ToString(), null);

        textTotalStepsValue.ShowText(GetValue(EventTypes.step_amount), null);
    }

    /// <summary>
    /// Overloads accept both string event names and EventTypes values.
    /// </summary>
    private string GetValue(string eventType)
    {
        return EventManager.Instance.GetTotalEventAmount(eventType).ToString();
    }

    private string GetValue(EventTypes eventType)
    {
        return EventManager.Instance.GetTotalEventAmount(eventType).ToString();
    }

    private string GetTimeString(int timeLeft)
    {
        return StrategoUtil.GetTimeString(timeLeft);
    }
}
