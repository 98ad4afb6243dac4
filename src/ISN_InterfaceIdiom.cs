public enum ISN_InterfaceIdiom {
  Phone = 0, // user interface for a handheld device 
  Pad = 1, // user interface for a tablet device 
  /// <summary>
  /// Undefined is -1, so a default 0 reads as Phone, not Undefined.
  /// </summary>
  Undefined = -1, // device is of unknowned type 
}
