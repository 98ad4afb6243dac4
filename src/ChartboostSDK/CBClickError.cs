namespace ChartboostSDK {
  /// <summary>
  /// UriInvalid is 0, so a default value reads as an invalid URI.
  /// </summary>
  public enum CBClickError {
    UriInvalid = 0, //URI invalid 
    UriUnrecognized = 1, //URI unrecognized 
    AgeGateFailure = 2, //Age gate failure 
    Internal = 3, //Internal 
  }
}
