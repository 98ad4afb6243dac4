/// <summary>
/// Library is 0, so an unset source opens the photo library.
/// </summary>
public enum ISN_ImageSource {
  /**
         Photo library.
         */
  Library = 0,

  /**
         Saved Photos camera roll album.
         */
  Album = 1,

  /**
         Current Camera device.
         */
  Camera = 2,
}
