/// <summary>
/// ALL is 0, so an unset platform targets every platform.
/// </summary>
public enum PlatformTypes {
    ALL = 0,   // Build for all platforms
    UNITY_IPHONE = 1,   // Build for iOS
    UNITY_ANDROID = 2,   // Build for Android
}
