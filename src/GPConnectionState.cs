/// <summary>
/// Values rise in connection order, from 0 unconfigured to 3 connected. A default value is
/// STATE_UNCONFIGURED.
/// </summary>
public enum GPConnectionState {
  
  STATE_UNCONFIGURED = 0, //The state when the service is not configured 
  STATE_DISCONNECTED = 1, //The state when the service is disconnected 
  STATE_CONNECTING = 2, //The state when the client is connecting 
  STATE_CONNECTED = 3,  //The state when the service is connected 
  
}
