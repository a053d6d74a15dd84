/*
 * Unity component that, in the ad version of the game, fetches the current Android activity
 * through JNI on Awake and shows an interstitial; both Show methods forward to Java methods on
 * that activity.
 */
using UnityEngine;

public class ChartBoostAD : MonoBehaviour 
{
    AndroidJavaObject activity;

    private bool alreadyInitialised;


    void Awake()
    {
        if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.AdVersion)
        {
            Init();
            ShowIntersitialAd();
        }
    }

    

    public  void Init()
    {
        // Repeated Init calls return here, keeping the first activity reference.
        if (alreadyInitialised)
            return;

        alreadyInitialised = true;
        
            AndroidJNI.AttachCurrentThread(); 
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        
    }

    public void ShowIntersitialAd()
    {
        if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.AdVersion)
        {
            Debug.Log("Chartboost: Showing AD");
            // Calls the Java "ShowAd" method with argument 0; activity is only assigned in Init,
            // so Init must run first.
            activity.Call("ShowAd", 0);
        }
    }

    public  void ShowMoreAppsAd()
    {
        if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.AdVersion)
        {
            activity.Call("ShowMoreApps", 0);
        }
    }
}
