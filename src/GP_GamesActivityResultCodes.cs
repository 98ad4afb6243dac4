/// <summary>
/// The first three values match the Android activity codes in AdroidActivityResultCodes.
/// </summary>
public enum GP_GamesActivityResultCodes {
  RESULT_OK = -1, //activity result ok
  RESULT_CANCELED = 0, //activity result cancel
  RESULT_FIRST_USER = 1, //activity result first user


	
  /// <summary>
  /// Play Games failures run from 10001 to 10008, and none of them is a success.
  /// </summary>
  RESULT_RECONNECT_REQUIRED = 10001, //activity result play games reconnect required
  RESULT_SIGN_IN_FAILED = 10002, //activity result play games sign-in failed
  RESULT_LICENSE_FAILED = 10003, //activity result play games license failed
  RESULT_APP_MISCONFIGURED = 10004, //activity result play games app mis-configured
  RESULT_LEFT_ROOM = 10005, //activity result play games left room
  RESULT_NETWORK_FAILURE = 10006, //activity result play games network failure
  RESULT_SEND_REQUEST_FAILED = 10007, //activity result play games send request failed
  RESULT_INVALID_ROOM = 10008, //activity result play games invalid room
}
