/// <summary>
/// Done covers both finishing a turn and withdrawing, so on its own it does not show that the
/// player left.
/// </summary>
public enum GK_TurnBasedParticipantStatus {
  Unknown = 0, //The player's status is unknown.
  Invited = 1, //The player has been invited to join the match, but has yet to respond.
  Declined = 2, //The player has declined the invitation.
  Matching = 3, //The player is matching with other players.
  Active = 4, //The player is active in the match.
  Done = 5, //The player has finished their turn or has withdrawn from the match.
}
