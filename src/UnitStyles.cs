/// <summary>
/// DEFAULT is 0, so an unset style uses the default assets.
/// </summary>
public enum UnitStyles {
  DEFAULT = 0, //default unit style
  CLASSIC = 1, //classic unit style - old assets
}
