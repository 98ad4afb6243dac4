namespace ChartboostSDK {
  /// <summary>
  /// Defines possible level types - useful in determining when to display Interstitial ads for gaming apps.
  /// </summary>
  public enum CBLevelType {
    /// <summary>
    /// Immediately before an increase in the user's highest level reached.
    /// </summary>
    HIGHEST_LEVEL_REACHED = 0x1,

    /// <summary>
    /// When the user changes their current area, region or zone.
    /// </summary>
    CURRENT_AREA = 0x2,

    /// <summary>
    /// Immediately before a change in the player's character level, which is typically tied to character
    /// progression and power level.
    /// </summary>
    CHARACTER_LEVEL = 0x3,

    /// <summary>
    /// Any other increment in user level that can be ranked ordinally.
    /// </summary>
    OTHER_SEQUENTIAL = 0x4,

    /// <summary>
    /// Any other increment or type in user level.
    /// </summary>
    OTHER_NONSEQUENTIAL = 0x5,
  }
}
