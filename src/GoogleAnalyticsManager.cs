/*
 * Keeps a single Google Analytics tracker alive across scenes and logs screen views. The first
 * instance survives scene loads and builds a configured tracker object. It also subscribes to the
 * application's activate and deactivate events. Later copies destroy themselves. Screen names come
 * from the loaded scene name, and a hit is sent only when the name differs from the last one sent.
 */
using UnityEngine;
using System;

public class GoogleAnalyticsManager : MonoBehaviour
{
	/// <summary>
	/// Static so that the state survives scene loads and the duplicate instances that get
	/// destroyed.
	/// </summary>
	private static bool _initialized = false;
	private static bool _sessionStarted = false;
	private static string _lastScreenName;

	private static GoogleAnalyticsManager _instance;

	private void Awake()
	{
		Debug.Log("GoogleAnalyticsManager Awake " + Application.loadedLevelName);

		// Only the first Awake does the setup. Any copy found later, for example when a scene
		// containing this object is loaded again, is destroyed.
		if (_instance == null)
		{
			_instance = (GoogleAnalyticsManager)FindObjectOfType(typeof(GoogleAnalyticsManager));

			DontDestroyOnLoad(gameObject);
			InitGoogleAnalytics();

			Singleton<ApplicationManager>.Instance.OnActivated += OnGameActivated;
			Singleton<ApplicationManager>.Instance.OnDeactivated += OnGameDeactivated;
		}
		else
		{
			Destroy(transform.gameObject);
		}
	}

	// ----------------------------------------
	// Init Google Analytics
	// ----------------------------------------

	private static void InitGoogleAnalytics()
	{
		_initialized = true;
		GameObject go = new GameObject("GoogleAnalyticsV3");
		go.SetActive(false);
		go.name = "GAv3";
		GoogleAnalyticsV3 ga = go.AddComponent<GoogleAnalyticsV3>();
		ga.bundleVersion = GameModel.Instance.VersionNr;
		ga.bundleIdentifier = GameModel.Instance.BundleIdentifier;
		ga.productName = "Stratego SP";
		ga.androidTrackingCode = "UA-XXXXXXXX-1";
		ga.IOSTrackingCode = "UA-XXXXXXXX-2";
		ga.otherTrackingCode = "UA-XXXXXXXX-3";
		ga.logLevel = GoogleAnalyticsV3.DebugMode.WARNING;
		ga.sendLaunchEvent = true;

		Debug.Log("Configure Google Analytics");

		go.SetActive(true);
	}

	//call when the app is maximized
	private void OnGameActivated(int inactiveDuration)
	{
		if (!_initialized) return;

		LogScreen();
	}

	//call when app is mimimized, you cant do a lot here, its basically just to save data
	private void OnGameDeactivated()
	{
		if (!_initialized) return;

		// A placeholder name, so the next activation sends the current screen again even if the
		// scene is unchanged, unless the mapped name is itself "Away".
		_lastScreenName = "Away";
	}


	// ----------------------------------------
	// Log Screen
	// ----------------------------------------

	private static void LogScreen()
	{
        if (!_initialized) return;

		string name = string.Empty;

        // The checks run in order and the first substring match wins. A scene named with both
        // "Campaign" and "_Level_" maps to "Campaign Battle Scene". A scene that matches none is
        // logged under its raw name.
        if (Application.loadedLevelName.Contains("MainMenu"))
		{
			name = "Main Menu Scene";
		}
		else if (Application.loadedLevelName.Contains("QuickBattleLevel"))
		{
			name = "Quick Battle Scene";
		}
		else if (Application.loadedLevelName.Contains("Campaign"))
		{
			name = "Campaign Battle Scene";
		}
		else if (Application.loadedLevelName.Contains("_Level_"))
		{
			name = "Battle Scene";
		}
		else if (Application.loadedLevelName.Contains("Credits"))
		{
			name = "Credits Scene";
		}
		else if (Application.loadedLevelName.Contains("RemoveAdsUpsell"))
		{
			name = "Ads Scene";
		}
		else if (Application.loadedLevelName.Contains("Tutorial"))
		{
			name = "Tutorial Scene";
		}
		else
		{
			name = Application.loadedLevelName;
		}

		// Skips duplicate hits. Reactivating in the same scene with the same mapped name sends
		// nothing, unless deactivation reset the name first.
		if( _lastScreenName != name)
		{
			_lastScreenName = name;
			GoogleAnalyticsV3.instance.LogScreen(new AppViewHitBuilder().SetScreenName(_lastScreenName));
		}
	}
}
