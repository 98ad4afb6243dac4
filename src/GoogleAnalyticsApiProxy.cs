/*
 * On proxy init, instantiates the analytics prefab from Resources, starts its session and logs the
 * entry screen.
 */
using UnityEngine;

public class GoogleAnalyticsApiProxy : ApiProxy {

	private GoogleAnalyticsV3 googleAnalytics;

	protected override void Init()
	{
		GameObject go = Instantiate(Resources.Load("GoogleAnalytics/GAv3")) as GameObject;
		googleAnalytics = go.GetComponent<GoogleAnalyticsV3>();
		googleAnalytics.StartSession();
		googleAnalytics.LogScreen("EntryScene");
	}

}
