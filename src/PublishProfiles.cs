/// <summary>
/// The profiles availible in the build process
/// </summary>
public enum PublishProfiles {
  /// <summary>
  /// DEV is 0, so an unset profile gives a development build.
  /// </summary>
  DEV = 0, //Development build
  LIVE = 1, //Live build
}
