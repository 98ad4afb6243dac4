/// <summary>
/// Levels rise with severity, so a threshold can be checked by comparing numbers. ERROR (3) is the
/// highest.
/// </summary>
public enum GPLogLevel {
  
  VERBOSE = 0, //verbose log level 
  INFO = 1, //info log level 
  WARNING = 2, //warning log level 
  ERROR = 3, //error log level 
  
}
