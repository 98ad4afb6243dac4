/// <summary>
/// Matching (3) is numbered after Ended (2), so numeric order is not lifecycle order.
/// </summary>
public enum GK_TurnBasedMatchStatus {
  Unknown = 0, //The multiplayer session's status is unknown.
  Open = 1, //Players are being invited to the match.
  Ended = 2, //The match has concluded.
  Matching = 3, //The players in the match are being matched to other players.
}
