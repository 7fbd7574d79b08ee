/*
 * Runs the fish shop dialog: opening and closing it, buying fish packs, free fish from rewarded
 * ads, ad removal and a bargain offer. Opening registers the dialog with ApplicationManager,
 * blocks game touch, fills the UI from _FishShopData and requests a banner. Closing reverses these
 * steps and may chain into the VIP tips. Purchases leave through UnityCallAndroid, and their
 * results come back through OnBuyCatSuccess, RemoveAdCallBack and BargainCallBack, which credit
 * PlayerData.FishBuff and refresh the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishShopManager : Singleton<FishShopManager>, IDialog
{

    [SerializeField]
    private UIFishShopManager _UIFishShopManager;
    [SerializeField]
    private FishShopData _FishShopData;
    float priceNoAd = 0;
    System.Action<object> HandleOnBuycat;
    /// <summary>
    /// When true at close, DisableHud opens the VIP tips; every close resets it, so the tips appear
    /// once per request.
    /// </summary>
    public bool isNeedFish = false;

    protected override void Awake()
    {
        base.Awake();
    }


    public void EnableShopFish()
    {
        Singleton<ApplicationManager>.Instance.SetDialog(this);
        EnableHud();
    }

    public void DisableFish()
    {
        Singleton<ApplicationManager>.Instance.UnSetDialog(this);

        DisableHud();
    }

    public void EnableHud()
    {
        if (_UIFishShopManager != null)
        {
            _UIFishShopManager.EnableFish();
        }
        Singleton<GameManager>.Instance.DisableTouch();

        _UIFishShopManager.Init(_FishShopData);
        Singleton<ApplicationManager>.Instance.SetIsUpShop(true);
        AdsManager.ExcuteBannerAds(this, delegate
        {
            UnityCallAndroid.instance.ShowBanner();
        });
    }
    /// <summary>
    /// Restores touch, clears the shop flag, swaps the banner for the bottom ad function, then
    /// handles a pending isNeedFish request.
    /// </summary>
    public void DisableHud()
    {
        if (_UIFishShopManager != null)
        {
            _UIFishShopManager.DisableFish();
        }
        Singleton<GameManager>.Instance.EnableTouch();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        Singleton<ApplicationManager>.Instance.SetIsUpShop(false);

        UnityCallAndroid.instance.CloseBanner();

        AdsManager.ExcuteShowBottomFunction(this);

        if (isNeedFish)
        {
            Singleton<TipsManager>.Instance.OpenVipTips();
        }
        isNeedFish = false;
    }

    /// <summary>
    /// Only hides the panel and clears the shop flag; dialog registration, touch, banner and
    /// isNeedFish stay as they are, unlike DisableHud.
    /// </summary>
    public void HideFishHub()
    {
        if (_UIFishShopManager != null)
        {
            _UIFishShopManager.DisableFish();
        }
        Singleton<ApplicationManager>.Instance.SetIsUpShop(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }


    public void BtnRemoveAd()
    {
        UnityCallAndroid.instance.ReMoveAd();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }
    public void BtnLoadBargain()
    {
        UnityCallAndroid.instance.BargainPrice();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }

    public void BtnAdLoadFish()
    {
        LoadRewardAd();
    }

    /// <summary>
    /// Each pack button sends the buyFishId at a fixed index of _FishShopData, 0 here up to 5 in
    /// Btn220Click; the purchase result arrives later in OnBuyCatSuccess.
    /// </summary>
    public void Btn7Click()
    {
        UnityCallAndroid.instance.BuyFish(
_FishShopData.GetFishShopProperty(0).buyFishId
);
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }
    public void Btn15Click()
    {
        UnityCallAndroid.instance.BuyFish(
_FishShopData.GetFishShopProperty(1).buyFishId
);
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }
    public void Btn30Click()
    {
        UnityCallAndroid.instance.BuyFish(
_FishShopData.GetFishShopProperty(2).buyFishId
);
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }
    public void Btn45Click()
    {
        UnityCallAndroid.instance.BuyFish(
_FishShopData.GetFishShopProperty(3).buyFishId
);
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }
    public void Btn100Click()
    {
        UnityCallAndroid.instance.BuyFish(
_FishShopData.GetFishShopProperty(4).buyFishId
);
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }
    public void Btn220Click()
    {
        UnityCallAndroid.instance.BuyFish(
_FishShopData.GetFishShopProperty(5).buyFishId
);
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }
    public void LoadRewardAd()
    {
        // With an ad loaded and fewer than 10 free fish taken, the video plays with WatchAd as its
        // reward callback and the ad button greys out. At 10 or more, the ads-over alert shows
        // whether or not an ad is loaded; otherwise the loading alert shows. The sound and
        // Free_Fish_Event fire in every case.
        if (UnityCallAndroid.instance.rewardIsLoad && PlayerData._FreeFishTimes < 10)
        {
            AdsManager.ExecuteVideoAds(this, WatchAd);
            _UIFishShopManager.DiableAd();
        }
        else if (PlayerData._FreeFishTimes >= 10)
        {
            Singleton<ApplicationManager>.Instance.AlertAdIsOver();
        }
        else if (!UnityCallAndroid.instance.rewardIsLoad)
        {
            Singleton<ApplicationManager>.Instance.AlertAdIsLoading();
        }
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        UnityCallAndroid.instance.StatisticsAccumulateEvent("Free_Fish_Event", new string[2] { "Level", string.Concat(PlayerData.LastLevelUnlocked, string.Empty) });
    }
    /// <summary>
    /// Reward for a finished video: one fish is added, the watch counter is saved and tasks
    /// recheck. The free-fish counter rises only while below 10, so it stops at 10, which
    /// LoadRewardAd treats as exhausted.
    /// </summary>
    public void WatchAd()
    {
        PlayerData.FishBuff += 1;
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.Fish);
        ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshFishCount, null);
        PlayFishFx();

        PlayerData._SeeAdTimes++;
        PlayerData.SaveWatchAds();
        Singleton<TaskManager>.Instance.RefreshTaskState();

        if (PlayerData._FreeFishTimes < 10)
        {
            PlayerData._FreeFishTimes += 1;
            PlayerData.SaveFreeFishTime();
            _UIFishShopManager.UpdateFreeFishTimes();
        }
        _UIFishShopManager.ResetCurrentFreeFishFlag();
        UnityCallAndroid.instance.Bonus(1, 2);
    }

    /// <summary>
    /// Finds the first pack whose buyFishId equals fishId, adds its FishCount to FishBuff, reports
    /// the payment and adds FishPrice times 100 to _MoneyPay, so a price of 3 adds 300. An
    /// unmatched fishId changes nothing, though playFx still plays the effect.
    /// </summary>
    public void OnBuyCatSuccess(string fishId, bool playFx = false, bool payForCoins = false)
    {
        Debug.Log("purchasefishIdOnBuyCatSuccess");
        for (int i = 0; i < _FishShopData.FishsData().Length; i++)
        {
            if (_FishShopData.GetFishShopProperty(i).buyFishId == fishId)
            {
                Debug.Log("purchasefishId," + _FishShopData.GetFishShopProperty(i).buyFishId + ",PlayerData.FishBuff" + PlayerData.FishBuff + "," + _FishShopData.GetFishShopProperty(i).FishCount);
                PlayerData.FishBuff += _FishShopData.GetFishShopProperty(i).FishCount;
                UnityCallAndroid.instance.Pay((float)(_FishShopData.GetFishShopProperty(i).FishPrice), _FishShopData.GetFishShopProperty(i).FishCount, 1);
                PlayerData._MoneyPay += _FishShopData.GetFishShopProperty(i).FishPrice * 100;
                PlayerData.SaveMoneyPay();
                if (payForCoins)
                {
                    Singleton<TipsManager>.Instance.PayForCoins();
                    UnityCallAndroid.instance._IsBuyFishAndCoins = false;
                }
                break;
            }
        }

        if (playFx)
        {
            PlayFishFx();
        }
    }
    public void RemoveAdCallBack()
    {
        _UIFishShopManager.UpdateRemoveAd();
    }

    public void BargainCallBack(bool buySuccess)
    {
        // A successful bargain adds a flat 30 fish; the bargain UI refreshes either way.
        if (buySuccess)
        {
            PlayerData.FishBuff += 30;
            PlayFishFx();
        }
        _UIFishShopManager.UpdateBargain();
    }

    public void UpdateCurrentPage(int _CurrentPage)
    {
        _UIFishShopManager.UpdateCurrentPage(_CurrentPage);
    }

    /// <summary>
    /// Places a pooled fish effect at this manager's position; when the pool returns null nothing
    /// is shown.
    /// </summary>
    void PlayFishFx()
    {
        Transform fishFx = PoolExtension.GetPool(PoolEnums.PoolId.FxFish);
        if (fishFx != null)
        {
            fishFx.transform.position = transform.position;
            fishFx.gameObject.SetActive(true);
        }
    }


}
