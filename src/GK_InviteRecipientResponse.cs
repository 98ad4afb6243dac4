/// <summary>
/// Only Accepted means the recipient joined. Every other value, 1 to 5, means they did not.
/// </summary>
public enum GK_InviteRecipientResponse {
  Accepted = 0, //The recipient accepted the invitation and joined the match.
  Declined = 1, //The recipient declined the invitation.
  Failed = 2, //The invitation request failed because of an error.
  Incompatible = 3, //The recipient cannot join the same match because they are running an incompatible version of your game.
  UnableToConnect = 4, //The recipient could not be reached.
  NoAnswer = 5, //The recipient did not respond to the invitation.
}
