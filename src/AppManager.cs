/*
 * Persistent singleton that tries to launch another app and falls back to a store URL. OpenApp
 * tries the primary and then the secondary Android package, each through a launch intent from the
 * cached package manager. It opens storeUrl only when both attempts fail, and a successful launch
 * quits this app.
 */
using UnityEngine;
using System.Collections;

public class AppManager : MonoBehaviour
{
    /// <summary>
    /// Java handles cached in static fields on first use by the PackageManager property and shared
    /// by every call.
    /// </summary>
    private static AndroidJavaClass activityClass;
    private static AndroidJavaObject activity;
    private static AndroidJavaObject packageManager;
    private static AndroidJavaObject launch;
    int urlCallTime = 0;

    static private bool created = false;
    private static AppManager m_Singleton;

    public static AppManager Instance
    {
        get
        {
            return m_Singleton;
        }
    }

    protected void Awake()
    {
        if (!created)
        {
            m_Singleton = this;
            created = true;
            // Only the first instance survives scene loads; later ones destroy themselves before
            // Init.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
            return;
        }

        Init();
    }

    public void Init()
    {

    }

    public void OpenApp(string primairyApp, string secondaryApp, string storeUrl)
    {
        OpenAppAndroid(primairyApp, secondaryApp, storeUrl);
    }

    public void OpenAppAndroid(string primairyApp, string secondaryApp, string storeUrl)
    {
        if (TryOpenApp(primairyApp))
        {
            return;
        }

        if (TryOpenApp(secondaryApp))
        {
            return;
        }

        // Some times opening android market does not work
        Application.OpenURL(storeUrl);
    }

    private bool TryOpenApp(string package)
    {
        // An empty name counts as a failed attempt, so the next option is tried.
        if (package == string.Empty)
        {
            return false;
        }

        try
        {
            launch = PackageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", package);

            activity.Call("startActivity", launch);
            // This app quits as soon as the other activity has been started.
            Application.Quit();
        }
        catch
        {
            // Any exception from the Java calls returns false, which moves on to the next option.
            return false;
        }

        return true;
    }

    AndroidJavaObject PackageManager
    {
        get
        {
            if (activityClass == null)
            {
                activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            if (activity == null)
            {
                activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            if (packageManager == null)
            {
                packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
            }
            return packageManager;
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        Debug.Log("AppManager; OnApplicationFocus; focus = " + focus);
        // Stops any pending URL sequence when focus changes, so once an opened URL takes focus,
        // the later fallbacks in OpenAppIOSCoroutine are not tried.
        StopAllCoroutines();
    }

    private IEnumerator OpenAppIOSCoroutine(string primairyApp, string secondaryApp, string storeUrl)
    {
        Debug.Log("AppManager; OpenAppIOSCoroutine; trying: primairyApp = " + primairyApp);
        // Tries the primary and secondary schemes one frame apart, then the store URL.
        Application.OpenURL(primairyApp + "://");

		yield return new WaitForEndOfFrame();

        Debug.Log("AppManager; OpenAppIOSCoroutine; trying: secondaryApp = " + secondaryApp);
        Application.OpenURL(secondaryApp + "://");

		yield return new WaitForEndOfFrame();

        Debug.Log("AppManager; OpenAppIOSCoroutine; trying: storeUrl = " + storeUrl);
        Application.OpenURL(storeUrl);
    }
}
