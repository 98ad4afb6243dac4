using System.Collections.Generic;

/// <summary>
/// Analytics events, named "Category:Action:...", through the analytics proxy.
/// </summary>
public class AnalyticsAPI
{
	private ApiProxy _proxy;

	public AnalyticsAPI(ApiProxy proxy)
	{
		_proxy = proxy;
	}

	public void Track(string eventName, float value = 1f)
	{
		_proxy.AnalyticsTrack(eventName, value);
	}

	public void Track(string eventName, Dictionary<string, object> parameters)
	{
		_proxy.AnalyticsTrack(eventName, parameters);
	}
}
