/// <summary>
/// Yes is 0 and No is 1, so casting from an int built from a C# bool inverts the meaning.
/// </summary>
public enum ISN_Bool {
  Yes = 0, //bool value Yes
  No = 1, //bool value No
}
