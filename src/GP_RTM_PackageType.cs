/// <summary>
/// There are no explicit values, so RELIABLE is 0 and UNRELIABLE is 1 by position. Reordering the
/// members changes them.
/// </summary>
public enum GP_RTM_PackageType {
	RELIABLE,  //The reliable data sending package type 
	UNRELIABLE //The unreliable data sending package type 
}
