/// <summary>
/// Sizes are approximate, so code should not rely on exact pixel dimensions.
/// </summary>
public enum GK_PhotoSize {
  GKPhotoSizeSmall = 0, //images are generally 50 x 50 px.
  GKPhotoSizeNormal = 1, //images are generally 100 x 100 px.
}
