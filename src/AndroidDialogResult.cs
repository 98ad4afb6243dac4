/// <summary>
/// CLOSED (5) has no counterpart in IOSDialogResult, which stops at DECLINED (4).
/// </summary>
public enum AndroidDialogResult
{
  YES = 0, //Button YES
  NO = 1, //Button NO
  RATED = 2, //Button RATED
  REMIND = 3, //Button REMIND
  DECLINED = 4, //Button DECLINED
  CLOSED = 5, //Button CLOSED
}
