/// <summary>
/// A lower value means more visible: 0 is unlocked, 1 revealed, 2 hidden. Of the locked states,
/// only STATE_REVEALED can be unlocked now.
/// </summary>
public enum GPAchievementState {
  /**
     * Achievement state constant: Represents an achievement that is unlocked.
     */
  STATE_UNLOCKED = 0, //state for unlocked achievement 
  /**
     * Achievement state constant: Represents an achievement that can be unlocked, but
     * hasn't been unlocked yet.
     */
  STATE_REVEALED = 1, //state for revealed achievement 
  /**
     * Achievement state constant: Represents an achievement that hasn't been revealed and
     * can't be unlocked yet.
     */
  STATE_HIDDEN = 2, //state for hidden achievement 
}
