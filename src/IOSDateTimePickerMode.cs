/// <summary>
/// Numbering starts at 1, so a default 0 matches no picker mode.
/// </summary>
public enum IOSDateTimePickerMode
{
  Time = 1, //UIDatePickerModeTime 
  Date = 2, //UIDatePickerModeDate 
  DateAndTime = 3, //UIDatePickerModeDateAndTime
  CountdownTimer = 4, //UIDatePickerModeCountDownTimer 
}
