/// <summary>
/// Four AI difficulty levels, coded upward from EASY at 0 to EXPERT at 3.
/// </summary>
public enum AIDifficulty {
  EASY = 0,
  NORMAL = 1,
  HARD = 2,
  EXPERT = 3,
}
