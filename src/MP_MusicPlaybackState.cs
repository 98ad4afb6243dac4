/// <summary>
/// Six playback states coded 0 to 5; Stopped is 0, so it is the enum's default value.
/// </summary>
public enum MP_MusicPlaybackState {
  Stopped = 0,
  Playing = 1,
  Paused = 2,
  MPMInterrupted = 3,
  SeekingForward = 4,
  SeekingBackward = 5,
}
