/// <summary>
/// TOP is 0, so an unset gravity places the ad at the top.
/// </summary>
public enum iAdGravity {
  TOP = 0, //iAD top position 
  BOTTOM = 1, //iAD bottom position 
}
