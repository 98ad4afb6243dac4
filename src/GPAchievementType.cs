/// <summary>
/// Only TYPE_INCREMENTAL achievements are built up in steps. Standard ones unlock at once.
/// </summary>
public enum GPAchievementType {
  /**
     * Achievement type constant: Represents a regular, non-incremental achievement.
     */
  TYPE_STANDARD = 0, //standard achievement 
  /**
     * Achievement type constant: Represents an incremental achievement.
     */
  TYPE_INCREMENTAL = 1, //incremental achievement 
}
