/// <summary>
/// These are the same numbers as GK_TimeSpan, TODAY 0 up to ALL_TIME 2, so a numeric cast between
/// the two keeps the meaning.
/// </summary>
public enum GPBoardTimeSpan {
  ALL_TIME = 2, //period for ALL TIME 
  WEEK = 1, //period for 1 WEEK 
  TODAY = 0, //period for 1 DAY 
}
