/// <summary>
/// Serializable event codes: battle codes in the 2000s, campaign codes in the 3000s, others from
/// 4001.
/// </summary>
[System.Serializable]
public enum EventTypes {
  battle_amount = 2001,
  battle_time_total = 2002,
  battle_time_fastest = 2003,
  campaign_amount = 3001,
  campaign_time_total = 3002,
  marshal_killes_by_spy = 4001,
  step_amount = 4002,
}
