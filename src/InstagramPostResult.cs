/// <summary>
/// RESULT_OK is 0, and every nonzero value means the post did not go through.
/// </summary>
public enum InstagramPostResult {
  RESULT_OK = 0, //OK
  NO_APPLICATION_INSTALLED = 1, //App not installed
  USER_CANCELLED = 2, //user cancelled
  SYSTEM_VERSION_ERROR = 3, //iOS 6 or higher required
  INTERNAL_EXCEPTION = 4, //Internal exception
}
