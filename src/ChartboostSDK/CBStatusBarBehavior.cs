namespace ChartboostSDK {
  /// <summary>
  /// Ignore is 0, so it is the value a default-initialised field takes.
  /// </summary>
  public enum CBStatusBarBehavior {
    Ignore = 0, // Ignore iPhone status bar: Ads will display below iPhone status bar
    RespectButtons = 1, // Respect iPhone status bar with close buttons and call-to-action
    Respect = 2, // Respect iPhone status bar with just close buttons (no call-to-action)
  }
}
