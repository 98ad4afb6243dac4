/// <summary>
/// Player kinds coded from 1, so the default value 0 matches no named member.
/// </summary>
public enum PlayerTypes {
  AI = 1,
  HUMAN = 2,
  ONLINE = 3,
}
