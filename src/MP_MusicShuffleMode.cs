/// <summary>
/// Shuffle modes in which Default (0) is a separate value from Off (1).
/// </summary>
public enum MP_MusicShuffleMode {
  Default = 0,
  Off = 1,
  Songs = 2,
  Albums = 3,
}
