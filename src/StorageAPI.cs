/// <summary>
/// Text saved under a key through the storage proxy. LoadData answers through OnDataLoaded.
/// </summary>
public class StorageAPI
{
	public delegate void DataLoadedDelegate(string key, string value);
	public DataLoadedDelegate OnDataLoaded;

	private ApiProxy _proxy;

	public StorageAPI(ApiProxy proxy)
	{
		_proxy = proxy;
	}

	public void SaveData(string key, string value)
	{
		_proxy.StorageSaveData(key, value);
	}

	public void LoadData(string key)
	{
		_proxy.StorageLoadData(key);
	}

	public void ResetData(string key)
	{
		_proxy.StorageResetData(key);
	}

	public bool HasData(string key)
	{
		return _proxy.StorageHasData(key);
	}
}
