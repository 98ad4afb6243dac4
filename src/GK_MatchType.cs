/// <summary>
/// TurnBased is 0, so an unset match type defaults to turn-based.
/// </summary>
public enum GK_MatchType {
  TurnBased = 0, //A multiplayer session in which a player sends back and forth turns
  RealTime = 1, //Supports the sending and receiving of data between players in real time.
}
