/// <summary>
/// GLOBAL is 0 here but 1 in GK_CollectionType, so map between them by name, not by number.
/// </summary>
public enum GPCollectionType {
  
  GLOBAL = 0, //Global scope 
  FRIENDS = 1, //Friends scope 
  
}
