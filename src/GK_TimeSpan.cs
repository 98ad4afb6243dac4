/// <summary>
/// Members are listed widest first but numbered narrowest first: TODAY is 0, WEEK is 1, ALL_TIME is
/// 2.
/// </summary>
public enum GK_TimeSpan {
  ALL_TIME = 2, //period for ALL TIME 
  WEEK = 1, //period for 1 WEEK 
  TODAY = 0, //period for 1 DAY 
}
