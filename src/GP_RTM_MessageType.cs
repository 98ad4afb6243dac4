/// <summary>
/// Reliable is 0 here, as in GP_RTM_PackageType, so the two enums share numbers.
/// </summary>
public enum GP_RTM_MessageType {
  /**
     * Indicates that a reliable message was received. The sender is guaranteed
     * that the message will be delivered.
     */
  Reliable = 0, //The play games reliable message type 
  /**
     * Indicates that the message was not guaranteed to be delivered.
     */
  Unreliable = 1, //The play games unreliable message type
}
