/*
 * Stores string values under keys in PlayerPrefs and hands load results to
 * ApiManager.StorageAPI.OnDataLoaded instead of returning them.
 */
using UnityEngine;

public class IOSStorageApiProxy : ApiProxy {

	protected override void Init () 
	{
		Debug.Log("IOSStorageApiProxy Init");
	}
	
	public override void StorageSaveData (string key,  string value) 
	{
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// A missing key loads as an empty string and is still reported through the callback.
	/// </summary>
	public override void StorageLoadData (string key)
	{
		string data = PlayerPrefs.GetString(key);
		if(ApiManager.StorageAPI.OnDataLoaded != null) {
			ApiManager.StorageAPI.OnDataLoaded(key, data);
		}
	}
	
	public override void StorageResetData (string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public override bool StorageHasData (string key)
	{
		return PlayerPrefs.HasKey(key);
	}

}
