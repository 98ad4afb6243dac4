/// <summary>
/// Unknown is 0, so a default value claims neither connected nor disconnected.
/// </summary>
public enum GK_PlayerConnectionState {
  Unknown = 0, //This player makes no determination about whether it is connected to the game.
  Connected = 1, //The player is currently connected to the game.
  Disconnected = 2, //An attempt to connect to the player now is unlikely to succeed.
}
