/// <summary>
/// RELIABLE is 0, so an unset mode picks guaranteed delivery.
/// </summary>
public enum GK_MatchSendDataMode {
  RELIABLE = 0, //The data is guaranteed to arrive, but may be delayed.
  UNRELIABLE = 1, //The data arrives quickly, but is not guaranteed.
}
