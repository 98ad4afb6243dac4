/// <summary>
/// Array and Dictionary are containers, and the other four are scalar values.
/// </summary>
public enum ISD_PlistValueTypes {
  String = 0, // String 
  Integer = 1, // Integer 
  Float = 2, // Float 
  Boolean = 3, // Boolean 
  Array = 4, // Array 
  Dictionary = 5, // Dictionary
}
