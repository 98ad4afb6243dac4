/// <summary>
/// Uses the same 0 to 4 values as AndroidDialogResult but has no CLOSED.
/// </summary>
public enum IOSDialogResult {
  YES = 0, //Button YES
  NO = 1, //Button NO
  RATED = 2, //Button RATED
  REMIND = 3, //Button REMIND
  DECLINED = 4, //Button DECLINED
}
