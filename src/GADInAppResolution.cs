/// <summary>
/// RESOLUTION_SUCCESS is 0, so a default-initialised value reads as success.
/// </summary>
public enum GADInAppResolution {
  RESOLUTION_SUCCESS = 0, //Resolution success 
  RESOLUTION_FAILURE = 1, //Resolution Failure 
  RESOLUTION_INVALID_PRODUCT = 2, //Resolution Invalid Product 
  RESOLUTION_CANCELLED = 3, //Resolution Cancelled 
}
