// Stand-in for the Google Analytics V3 plug-in: instead of sending hits it prints each session,
// screen and event it would send.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }

	public static GoogleAnalyticsV3 instance;

	/// <summary>
	/// The tracking codes and logLevel are never read in this stub, unlike the plug-in, which sets
	/// up its tracker with them.
	/// </summary>
	public string androidTrackingCode;
	public string IOSTrackingCode;
	public string otherTrackingCode;
	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;
	public DebugMode logLevel = DebugMode.WARNING;
	public bool sendLaunchEvent;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		if (sendLaunchEvent)
		{
			LogEvent("App", "Launch", productName, 0);
		}
	}

	public void StartSession()
	{
		Console.WriteLine("GA session start");
	}

	public void LogScreen(string title)
	{
		Console.WriteLine("GA screen: " + title);
	}

	public void LogScreen(AppViewHitBuilder builder)
	{
		LogScreen(builder.GetScreenName());
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Console.WriteLine("GA event: " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
	}
}
