using UnityEngine;

/// <summary>
/// Extension helpers over UnityCallAndroid.instance and UIGameManager; the MonoBehaviour receiver
/// is only used to reach the other helpers.
/// </summary>
public static class AdsManager
{
    public static void ExcuteVideoAds(this MonoBehaviour mono,System.Action onComplete)
    {
        // Register first: for high VIP grades RewardVideoShow completes at once, so the callback
        // must already be set. Any callback still waiting is replaced.
        UnityCallAndroid.instance.RegisterEvent(onComplete);
        UnityCallAndroid.instance.RewardVideoShow();
    }
    public static void ExcuteBannerAds(this MonoBehaviour mono, System.Action onComplete)
    {
        Singleton<UIGameManager>.Instance.HideBottomFunction(onComplete);
    }
    public static void ExcuteShowBottomFunction(this MonoBehaviour mono)
    {
        Singleton<UIGameManager>.Instance.ExcuteShowBottomFunction();
    }

    // Video and reward video are the one reward video of the ad service.
    public static bool IsVideoAvailable(this MonoBehaviour mono)
    {
        return UnityCallAndroid.instance.rewardIsLoad;
    }

    /// <summary>
    /// ExcuteVideoAds in full: with no video loaded, a new one is asked for and onFail runs.
    /// </summary>
    public static void ExecuteVideoAds(this MonoBehaviour mono, System.Action onComplete, System.Action onFail = null)
    {
        // Without a loaded video, onComplete never runs.
        if (!mono.IsVideoAvailable())
        {
            // The load check answers later through RewardVideoIsLoad, so availability has not
            // changed by the time onFail runs.
            mono.RefreshVideo();
            if (onFail != null)
            {
                onFail();
            }
            return;
        }
        mono.ExcuteVideoAds(onComplete);
    }

    public static void RefreshVideo(this MonoBehaviour mono)
    {
        UnityCallAndroid.instance.UnityRewardVideoIsLoad();
    }

    public static bool IsRewardVideoAvailable(this MonoBehaviour mono)
    {
        return mono.IsVideoAvailable();
    }

    public static void ExecuteRewardAds(this MonoBehaviour mono, System.Action onComplete, System.Action onFail = null)
    {
        mono.ExecuteVideoAds(onComplete, onFail);
    }

    public static void RefreshRewardVideo(this MonoBehaviour mono)
    {
        mono.RefreshVideo();
    }

    // An interstitial may be asked for until ads are removed; RequestAdmob applies the VIP rule itself.
    public static bool IsFullScreenAvailable(this MonoBehaviour mono)
    {
        return !UnityCallAndroid.instance.removeAd;
    }

    /// <summary>
    /// The interstitial service reports no close, so onComplete runs once the ad is requested.
    /// </summary>
    public static void ExecuteFullScreenAds(this MonoBehaviour mono, System.Action onComplete, System.Action onFail)
    {
        if (!mono.IsFullScreenAvailable())
        {
            if (onFail != null)
            {
                onFail();
            }
            return;
        }
        // RequestAdmob still sends nothing for VIP grades above 1, and onComplete runs either way.
        UnityCallAndroid.instance.RequestAdmob();
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
