/// <summary>
/// These values mirror Android Activity result codes, where OK is -1 and CANCELED is 0.
/// </summary>
public enum AdroidActivityResultCodes
{
  RESULT_OK = -1, //Result OK 
  RESULT_CANCELED = 0, //Result CANCELED 
  RESULT_FIRST_USER = 1, //Result FIRST_USER 
}
