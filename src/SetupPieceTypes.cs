/// <summary>
/// RANDOM is 0, so an unset choice places pieces randomly.
/// </summary>
public enum SetupPieceTypes {
  RANDOM = 0, //Random setup placement
  MANUALLY = 1, //Manual setup placement
}
