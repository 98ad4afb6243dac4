/// <summary>
/// Unknown is 0, so a default value reads as unknown gender.
/// </summary>
public enum GoogleGender {
  Unknown = 0, //unknow gender
  Male = 1, //male gender
  Female = 2, //female gender
}
