/*
 * Drives the offline earnings panel. EnableHud shows the panel and effect, makes the ads button
 * interactable, sets up the fish button and picks ad sprites. Two reward paths exist:
 * WatchAdsForX2 asks OfflineManager to load a reward ad, and WatchAdsFor3 spends one FishBuff and
 * calls OfflineManager.UseFishAdd. Both paths log an Offline_Event statistic tagged with the last
 * unlocked level. Close hides the panel and effect again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIOfflineManager : MonoBehaviour {

    [Header("UI")]
    [SerializeField]
    private Transform _TransformBonusHud;
    [SerializeField]
    private Text _TextRevenue;
    [SerializeField]
    private Text _TextOfflineTime;
    [SerializeField]
    private Button _WatchAds;
    [SerializeField]
    private Button _FishBtn;
    [Header("Language")]
    [SerializeField]
    private Text _LabelOfflineEarning;
    [SerializeField]
    private Text _LabelGetDoubleReward;
    [SerializeField]
    private Text _LabelEarned;
    [SerializeField]
    private Transform FxOffline;
    [SerializeField]
    private Transform FishHui;
    public Image _AdIconImg;
    public AdData adData;
    

    public void Init(){
    }

    public void EnableHud () {
        if (_TransformBonusHud != null) {
            _TransformBonusHud.gameObject.SetActive (true);
        }
        FxOffline.gameObject.SetActive(true);
        RefreshLanguage ();
        EnableWatchAds ();
        EnableFish ();
        InitAd();
    }

    private void Update() {            
    }

    /// <summary>
    /// The button background and icon use the enabled or disabled sprites from adData, chosen by
    /// rewardIsLoad as it reads after UnityRewardVideoIsLoad is called.
    /// </summary>
    private void InitAd(){
        UnityCallAndroid.instance.UnityRewardVideoIsLoad();
        _WatchAds.gameObject.GetComponent<Image>().sprite = UnityCallAndroid.instance.rewardIsLoad ? adData._AdEnableBg : adData._AdDiableBg;
        _AdIconImg.sprite = UnityCallAndroid.instance.rewardIsLoad ? adData._AdEnableIcon : adData._AdDiableIcon;
    }

    /// <summary>
    /// This also clears rewardIsLoad. The flag then stays false until other code sets it again.
    /// </summary>
    public void DiableAd(){
        _WatchAds.gameObject.GetComponent<Image>().sprite = adData._AdDiableBg;
        _AdIconImg.sprite = adData._AdDiableIcon;
        UnityCallAndroid.instance.rewardIsLoad = false;
    }
   
    public void Close () {
        if (_TransformBonusHud != null) {
            _TransformBonusHud.gameObject.SetActive (false);
        }
        FxOffline.gameObject.SetActive(false);
    }

    public void UpdateTextRevenue (string value) {
        if (_TextRevenue != null) {
            _TextRevenue.text = value;
        }
    }

    public void DisableWatchAds () {
        if (_WatchAds != null) {
            _WatchAds.interactable = false;
        }
    }

    public void EnableWatchAds () {
        if (_WatchAds != null) {
            _WatchAds.interactable = true;
        }
    }

    public void EnableFish () {
        if (_FishBtn != null) {
            _FishBtn.interactable = true;
        }
        // FishBuff - 1 < 0 means no fish is left. In that case FishHui is shown, and it is hidden
        // otherwise.
        if(PlayerData.FishBuff - 1 < 0)
            FishHui.gameObject.SetActive(true);
        else
            FishHui.gameObject.SetActive(false);
    }

    public void DisableFish () {
        if (_FishBtn != null) {
            _FishBtn.interactable = false;
        }
    }

    public void RefreshLanguage () {
    }

    public void WatchAdsForX2 () {
        if (Singleton<OfflineManager>.Instance != null) {                            
            Singleton<OfflineManager>.Instance.LoadRewardAd ();
        }

        UnityCallAndroid.instance.StatisticsAccumulateEvent("Offline_Event",new string[]{"Level",PlayerData.LastLevelUnlocked +string.Empty});
    }

    /// <summary>
    /// With no fish left, this calls NeedFish(true), and nothing is spent and no reward is given.
    /// </summary>
    public void WatchAdsFor3 () {
        if(PlayerData.FishBuff - 1 < 0)
        {
            Singleton<UIGameManager>.Instance.NeedFish(true);
            return;
        }
        // The buff is decremented and saved, and the fish count refresh is posted before the
        // reward is applied.
        PlayerData.FishBuff--;
        PlayerData.SaveFishBuff();
        this.PostActionEvent(ActionEnums.ActionID.RefreshFishCount);
        UnityCallAndroid.instance.Buy("Offline" , 1 ,1);
        if (Singleton<OfflineManager>.Instance != null) {                            
            Singleton<OfflineManager>.Instance.UseFishAdd ();
        }

        UnityCallAndroid.instance.StatisticsAccumulateEvent("Offline_Event",new string[]{"Level",PlayerData.LastLevelUnlocked +string.Empty});
    }

    public void UpdateOfflineTime(double second){                    
        // Seconds are converted to hours. For example, 5400 seconds gives 1.5, which shows as 1.50
        // in a culture that uses two decimal digits.
        _TextOfflineTime.text = "GET " + string.Format("{0:F}", second / 3600f) + " HOUR OFFLINE EARNINGS" ;
    }
}
