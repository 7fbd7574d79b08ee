using UnityEngine;

public static class AdsManager
{
    public static void ExcuteVideoAds(this MonoBehaviour mono,System.Action onComplete)
    {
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
}
