using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the platform proxies behind ApiManager's APIs. A proxy is a component; its Awake runs
/// Init. Each proxy overrides the calls of the service it serves (storage, purchases); a call it
/// does not serve is reported as an error. Analytics go to the Google Analytics plug-in, which
/// GoogleAnalyticsApiProxy sets up.
/// </summary>
public abstract class ApiProxy : MonoBehaviour
{
	protected void Awake()
	{
		Init();
	}

	protected abstract void Init();

	#region Storage

	public virtual void StorageSaveData(string key, string value)
	{
		NotServed("StorageSaveData");
	}

	public virtual void StorageLoadData(string key)
	{
		NotServed("StorageLoadData");
	}

	public virtual void StorageResetData(string key)
	{
		NotServed("StorageResetData");
	}

	public virtual bool StorageHasData(string key)
	{
		NotServed("StorageHasData");
		return false;
	}

	#endregion

	#region Purchase

	public virtual void PurchaseInit(List<string> products)
	{
		NotServed("PurchaseInit");
	}

	public virtual void PurchaseBuyProduct(string productId)
	{
		NotServed("PurchaseBuyProduct");
	}

	public virtual ProductVO PurchaseGetProductInfo(string productId)
	{
		NotServed("PurchaseGetProductInfo");
		return null;
	}

	public virtual string PurchaseGetProductPrice(string productId)
	{
		NotServed("PurchaseGetProductPrice");
		return string.Empty;
	}

	public virtual void PurchaseRestore()
	{
		NotServed("PurchaseRestore");
	}

	#endregion

	#region Analytics

	/// <summary>
	/// An event name "Category:Action:More" is sent as category "Category" and action
	/// "Action:More", with the value rounded to whole units.
	/// </summary>
	public virtual void AnalyticsTrack(string eventName, float value)
	{
		SendEvent(eventName, string.Empty, Mathf.RoundToInt(value));
	}

	/// <summary>
	/// The parameters, when there are any, become the label as "key=value" pairs.
	/// </summary>
	public virtual void AnalyticsTrack(string eventName, Dictionary<string, object> parameters)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, object> pair in parameters)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
		}
		SendEvent(eventName, string.Join(",", pairs.ToArray()), 1);
	}

	private void SendEvent(string eventName, string label, long value)
	{
		int split = eventName.IndexOf(':');
		string category = split < 0 ? eventName : eventName.Substring(0, split);
		string action = split < 0 ? string.Empty : eventName.Substring(split + 1);
		GoogleAnalyticsV3.instance.LogEvent(category, action, label, value);
	}

	#endregion

	private void NotServed(string call)
	{
		Debug.LogError(GetType().Name + " does not serve " + call);
	}
}
