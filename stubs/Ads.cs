// Stand-ins for the ad plug-ins: Unity Ads (UnityEngine.Advertisements), AdMob (AdmobAd) and
// Chartboost (ChartboostAd, ChartboostAdAgent). No ad network can be reached here, so no ad is
// ever loaded or ready; each says so.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId)
        {
            Debug.Log("Unity Ads: initialized with game id " + gameId + ", no ad network reachable");
        }

        /// <summary>
        /// Always false in this stub, so no ad ever becomes ready. Unity Ads returns true once an
        /// ad has loaded.
        /// </summary>
        public static bool IsReady()
        {
            return false;
        }

        public static void Show()
        {
            Debug.Log("Unity Ads: no ad is ready");
        }
    }
}

public class AdmobAd
{
    static AdmobAd instance;

    public static AdmobAd Instance()
    {
        if (instance == null)
        {
            instance = new AdmobAd();
        }
        return instance;
    }

    public void Init(string adUnitId1, string adUnitId2)
    {
        Debug.Log("AdMob: initialized with " + adUnitId1 + ", " + adUnitId2 + ", no ad network reachable");
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("AdMob: no interstitial is loaded");
    }
}

public class ChartboostAd
{
    static ChartboostAd instance;

    public static ChartboostAd Instance()
    {
        if (instance == null)
        {
            instance = new ChartboostAd();
        }
        return instance;
    }

    // Tries to cache an interstitial, which fails with no network.
    public void Init(string appId, string appSignature, bool testMode)
    {
        Debug.Log("Chartboost: initialized with app id " + appId);
        ChartboostAdAgent.FailToReceiveInterstitial("Default", "no ad network reachable");
    }
}

#pragma warning disable 67 // events that no ad network here raises
public static class ChartboostAdAgent
{
    public static event System.Action<string> OnReceiveAdMoreApps;
    public static event System.Action<string, string> OnFailedToReceiveAdMoreApps;
    public static event System.Action<string> OnPresentScreenMoreApps;
    public static event System.Action<string> OnDismissScreenMoreApps;
    public static event System.Action<string> OnReceiveAdInterstitial;
    public static event System.Action<string, string> OnFailedToReceiveAdInterstitial;
    public static event System.Action<string> OnPresentScreenInterstitial;
    public static event System.Action<string> OnDismissScreenInterstitial;
    public static event System.Action<string> OnAdMoreAppsClicked;
    public static event System.Action<string> OnAdInterstitialClicked;
    public static event System.Action<string> OnReceiveAdRewardedVideo;
    public static event System.Action<string, string> OnFailedToReceiveAdRewardedVideo;
    public static event System.Action<string> OnPresentScreenRewardedVideo;
    public static event System.Action<string> OnDismissScreenRewardedVideo;
    public static event System.Action<string, int> OnAdRewardedVideoCompleted;
    public static event System.Action<string> OnAdRewardedVideoClicked;

    // The first listener's object is kept across scene loads; a later copy is destroyed.
    public static void RetainGameObject(ref bool found, GameObject gameObject)
    {
        if (found)
        {
            Object.Destroy(gameObject);
            return;
        }
        found = true;
        Object.DontDestroyOnLoad(gameObject);
    }

    internal static void FailToReceiveInterstitial(string location, string error)
    {
        if (OnFailedToReceiveAdInterstitial != null)
        {
            OnFailedToReceiveAdInterstitial(location, error);
        }
    }
}
