/// <summary>
/// Repeat modes in which Default (0) is a separate value from None (1).
/// </summary>
public enum MP_MusicRepeatMode {
  Default = 0,
  None = 1,
  One = 2,
  All = 3,
}
