using UnityEngine;

/// <summary>
/// The game's way to the platform services. Each API is made on first use; the proxies behind
/// them are components on one GameObject ("ApiManager") that lasts across scenes: storage through
/// IOSStorageApiProxy (PlayerPrefs), purchases through IOSInAppsApiProxy (the store), analytics
/// through GoogleAnalyticsApiProxy. Achievements go to the platform's social service.
/// </summary>
public class ApiManager
{
	private static GameObject _proxyHolder;

	private static AnalyticsAPI _analyticsAPI;
	private static StorageAPI _storageAPI;
	private static PurchaseAPI _purchaseAPI;
	private static SocialAPI _socialAPI;

	public static AnalyticsAPI AnalyticsAPI
	{
		get
		{
			if (_analyticsAPI == null)
			{
				_analyticsAPI = new AnalyticsAPI(AddProxy<GoogleAnalyticsApiProxy>());
			}
			return _analyticsAPI;
		}
	}

	public static StorageAPI StorageAPI
	{
		get
		{
			if (_storageAPI == null)
			{
				_storageAPI = new StorageAPI(AddProxy<IOSStorageApiProxy>());
			}
			return _storageAPI;
		}
	}

	public static PurchaseAPI PurchaseAPI
	{
		get
		{
			if (_purchaseAPI == null)
			{
				_purchaseAPI = new PurchaseAPI(AddProxy<IOSInAppsApiProxy>());
			}
			return _purchaseAPI;
		}
	}

	public static SocialAPI SocialAPI
	{
		get
		{
			if (_socialAPI == null)
			{
				_socialAPI = new SocialAPI();
			}
			return _socialAPI;
		}
	}

	/// <summary>
	/// The proxy's Awake (and so its Init) runs as it is added.
	/// </summary>
	private static T AddProxy<T>() where T : ApiProxy
	{
		if (_proxyHolder == null)
		{
			_proxyHolder = new GameObject("ApiManager");
			Object.DontDestroyOnLoad(_proxyHolder);
		}
		return _proxyHolder.AddComponent<T>();
	}
}
