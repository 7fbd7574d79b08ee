/*
 * Requests an interstitial ad on a repeating timer while the interstitial flag on UnityCallAndroid
 * is set. Each run waits ConfigData.Interstitial_Time seconds, requests the ad, then starts itself
 * again. Pausing the app kills the timer, and resuming starts it over from zero, so a wait never
 * carries across a pause.
 */
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterstitialAd : MonoBehaviour
{
    CoroutineHandle InterstitialCoroutineHandle;
    void Start()
    {
        if (UnityCallAndroid.instance._IsShowInsternalAd3Minute)
        {
            InitCoroutineHandle();
        }
    }
    private void OnDestroy()
    {
        Timing.KillCoroutines(InterstitialCoroutineHandle);
    }
    /// <summary>
    /// Killing the old handle first means every start goes through one place and replaces the
    /// previous timer instead of adding a second one.
    /// </summary>
    void InitCoroutineHandle()
    {
        Timing.KillCoroutines(InterstitialCoroutineHandle);
        InterstitialCoroutineHandle = Timing.RunCoroutine(OnShowInterstitial());
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Timing.KillCoroutines(InterstitialCoroutineHandle);
        }else if (UnityCallAndroid.instance._IsShowInsternalAd3Minute)
        {
            InitCoroutineHandle();
        }
    }
    IEnumerator<float> OnShowInterstitial()
    {
        yield return Timing.WaitForSeconds(ConfigData.Interstitial_Time);//delay for show Interstitial ad
        UnityCallAndroid.instance.RequestAdmob();
        InitCoroutineHandle();
        Debug.Log("----------OnShowInterstitial");
    }
}
