/// <summary>
/// PNG is 0, so an unset format loads as PNG.
/// </summary>
public enum IOSGalleryLoadImageFormat {
  PNG = 0, //PNG image type 
  JPEG = 1, //JPEG image type 
}
