/// <summary>
/// FRIENDS is 0 and GLOBAL is 1, the reverse of GPCollectionType, so map between them by name.
/// </summary>
public enum GK_CollectionType {
  GLOBAL = 1, //Global scope
  FRIENDS = 0, //Friends scope
}
