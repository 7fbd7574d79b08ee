/*
 * Connects the game to an Android activity. Outgoing calls invoke named Java methods on the
 * current UnityPlayer activity, and string-argument methods such as RewardVideoIsLoad and
 * PurSucccessMessage turn incoming messages into state changes. The flags rewardIsLoad, removeAd,
 * showSubVip and the interstitial and test flags are shared with ad and shop code through the
 * static instance. Off Android, every outgoing call returns at once, and exceptions from Java
 * calls are caught and dropped, so state stays unchanged.
 */
using System;
using UnityEngine;




public class UnityCallAndroid : MonoBehaviour
{
    public enum RewardType
    {
        Double,
        Add,
        gift,
    }
    /// <summary>
    /// Set by the first Awake; every other class reaches the bridge through this field, so it is
    /// null until that Awake has run.
    /// </summary>
    public static UnityCallAndroid instance;
    public bool rewardIsLoad;
    public bool rewardIsShow;
    public bool floatAdIsLoad;

    AndroidJavaObject _androidObj;
    /// <summary>
    /// Looked up lazily and cached. Off Android it stays null, so every guarded call returns early
    /// and the lookup is repeated on each access.
    /// </summary>
    AndroidJavaObject Android
    {
        get
        {
            if (_androidObj == null)
            {
                AndroidJavaClass unityPlayerClass = null;
                if (Application.platform == RuntimePlatform.Android)
                {
                    unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }
                if (unityPlayerClass == null)
                {
                    return null;
                }
                _androidObj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _androidObj;
        }
    }
    //声明一个动作
    UnityCallAndroid.RewardType rewardtype;
    //奖励视频广播注册函数
    public Action OnCompletedRewardVideo;

    public bool removeAd;
    public bool bargain;
    public bool showSubVip=true;
     
    /// <summary>
    /// Starts true and changes only through the IsTestMode message.
    /// </summary>
    public bool _IsTestMode = true;

    public bool _IsShowInsternalAd3Minute;
    public bool _IsOldVersionLittleFish;
    public bool _IsBuyFishAndCoins;

    /// <summary>
    /// The shared pattern for outgoing calls: it does nothing without an activity, and any
    /// exception from the Java side is caught and discarded.
    /// </summary>
    public void call(string funcName)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call(funcName);
        }
        catch
        {
        }
    }
    public void callArgs(string funcName,string FishId)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call(funcName,FishId);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Keeps the first instance alive across scene loads; a later copy destroys only this
    /// component, not its GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // A bought remove-ads is kept in PlayerData.
            removeAd = PlayerData.IsRemoveAds;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(this);
        }
        Debug.Log("UnityCallAndroid");
    }
    
    void Start()
    {
        Debug.Log("ad start");
        //调用Android初始化购买功能
        InitIap();

        //初始化订阅状态
        IsShowSubVip();

    }

    /// <summary>
    /// Two gates run in order: a VIP grade above 1 returns before logging, then removeAd stops the
    /// request.
    /// </summary>
    public void RequestAdmob()
    {
        if (Singleton<VipManager>.Instance.LoadCurrentVipGrade() > 1)//vip1以上去广告
        {
            return;
        }
        Debug.Log("adhub---RequestAdmob-----"+removeAd);
        if (removeAd) return;
        Debug.Log("adhub---RequestAdmob-----call(RequestInterstitial)");
        call("RequestInterstitial");

    }

    /// <summary>
    /// Holds a single callback, so a new registration replaces one that has not yet fired.
    /// </summary>
    public void RegisterEvent(Action OnComplete)
    {
        this.OnCompletedRewardVideo = OnComplete;
    }

    /// <summary>
    /// Cleared after invoking, so a repeated play message grants the reward once per registration.
    /// </summary>
    private void DoCompletedRewardVideo()
    {
        if (OnCompletedRewardVideo != null)
        {
            OnCompletedRewardVideo.Invoke();
            OnCompletedRewardVideo = null;
        }
    }

    /// <summary>
    /// Grades above 2 skip the video while under their daily count; e.g. with a limit of 3 and
    /// _VipAdTimes at 2, the reward fires at once and the count becomes 3, so the next call shows a
    /// real video.
    /// </summary>
    public void RewardVideoShow()
    {
        if (Singleton<VipManager>.Instance.LoadCurrentVipGrade() > 2&&PlayerData._VipAdTimes< Singleton<VipManager>.Instance.LoadVipAdNum())//vip2以上去广告
        {
            
            RewardVideoIsPlay("true");
            PlayerData._VipAdTimes++;
            PlayerData.SaveVipAdTimes();
            return;
        }
        call("RewardVideoShow");

    }

    public void UnityRewardVideoIsLoad()
    {
        call("RewardVideoIsLoad");
    }

    /// <summary>
    /// Any reply other than the exact string "true" marks the video as not loaded.
    /// </summary>
    public void RewardVideoIsLoad(string args)
    {
        if (args == "true")
        {
            rewardIsLoad = true;
        }
        else
        {
            rewardIsLoad = false;
        }

    }

    /// <summary>
    /// The argument is ignored. Any play report grants the reward and clears rewardIsLoad, so
    /// IsVideoAvailable reads false until the next load reply.
    /// </summary>
    public void RewardVideoIsPlay(string args)
    {
        rewardIsShow = true;
        rewardIsLoad = false;
        DoCompletedRewardVideo();
    }

    public void FloatAdIsLoad()
    {
        call("FloatVideoIsLoad");
    }


    /// <summary>
    /// Only ever sets the flag; a non-true reply leaves an earlier true in place until ShowFloatAd
    /// clears it.
    /// </summary>
    public void FloatVideoAdIsLoad(string args)
    {
        if (args == "true")
        {
            floatAdIsLoad = true;
        }
    }

    public void ShowFloatAd()
    {

        call("ShowFloatAd");
        floatAdIsLoad = false;
    }

    public void HideFloatAd()
    {
        call("HideFloatAd");
    }

    public void ShowScore()
    {   
        call("showScoreBoard");
    }
    public void ShowScoreBoard()
    {
        call("showScoreBoard");
    }

    //==========================购买接口===============================
    //初始化
    public void InitIap()
    {
        call("initIap");
    }
    //买了removead后
    public void ReMoveAd()
    {
        call("removeAdPay");
    }
    //买了bargain后
    public void BargainPrice()
    {
        call("barGainPay");
    }
    //买了fish接口
    public void BuyFish(string id)
    {
        callArgs("BuyFish",id);
    }
    /// <summary>
    /// Restores remove-ads into both the field and PlayerData, while bargain is kept only in the
    /// field. The singleton null checks only log and call nothing.
    /// </summary>
    public void Restore(string msg)
    {
        if (msg == "removeads")
        {
            removeAd = true;
            PlayerData.IsRemoveAds = true;
            if (Singleton<FishShopManager>.Instance == null)
            {
                Debug.Log("removeads===" + removeAd);
            }
            if (Singleton<UIGameManager>.Instance == null)
            {
                Debug.Log("ShowBanner===");

            }
        }
        else if (msg == "mergecat.bargain")
        {
            bargain = true;
            if (Singleton<FishShopManager>.Instance == null)
            {
                Debug.Log("bargain===" + removeAd);
            }
            if (Singleton<UIGameManager>.Instance == null)
            {
                Debug.Log("ShowBannerbargain===");

            }
        }
    }
    public void VipSubPay()
    {
        call("vipSubPay");
    }

    public void IapSubsInfos(string msg)
    {
        if (msg == "vipsub")
        {
        }
        else if (msg == "null")
        {
        }
    }
    //购买信息反馈removead-bargain-0.99-2.99
    public void PurSucccessMessage(string msg)
    {
        
        // Any message other than the two product names is treated as a fish product ID and handed
        // to the fish shop. _MoneyPay grows in hundredths: 299 for the 2.99 payment and 99 for
        // 0.99.
        if (msg == "removeads")
        {
            removeAd = true;
            PlayerData.IsRemoveAds = true;
            // This success path calls FishShopManager, UIGameManager and VipManager directly, so
            // their instances must exist when the message arrives.
            Singleton<FishShopManager>.Instance.RemoveAdCallBack();
            instance.StatisticsAccumulateEvent("Fish_Shop_Event", new string[] { "removeads", "removeads" });
            Singleton<UIGameManager>.Instance.ShowBanner();
            instance.Pay(2.99, 0d, 1);
            PlayerData._MoneyPay += 299;
            PlayerData.SaveMoneyPay();
            Singleton<VipManager>.Instance.UpdateVipGradeState();
        }
        else if (msg == "mergecat.bargain")
        {
            bargain = true;
            Singleton<FishShopManager>.Instance.BargainCallBack(true);
            Singleton<UIGameManager>.Instance.UpdateBargain();
            instance.StatisticsAccumulateEvent("Lucky_Gift_Event", new string[] { "Level", PlayerData.LastLevelUnlocked + "" });
            instance.Pay(0.99, 30d, 1);
            PlayerData._MoneyPay += 99;
            PlayerData.SaveMoneyPay();
        }
        else
        {
            Debug.Log("purchasefish"+msg);
            Singleton<FishShopManager>.Instance.OnBuyCatSuccess(msg ,true, false);
            instance.StatisticsAccumulateEvent("Fish_Shop_Event", new string[] { msg, msg });
        }
        
    }
    //消耗鱼成功回调
    public void ConsumeSuccess(string msg)
    {
        Debug.Log("purchasefish------ ConsumeSuccess--------" + msg);
        Singleton<FishShopManager>.Instance.OnBuyCatSuccess(msg, false, _IsBuyFishAndCoins);
    }
    
    //==========================Remove相关===============================

    public void ShowBanner()
    {
        // The banner is suppressed once remove-ads is owned; CloseBanner has no such check.
        if (removeAd) return;
        call("ShowBanner");
    }
    public void CloseBanner()
    {
        call("CloseBanner");
    }
    //========vip相关接口========
    public void IsShowSubVip()
    {
        call("isShowSubVip");
    }

    /// <summary>
    /// Any value but "true" hides the subscription offer; the field starts true until this reply
    /// arrives.
    /// </summary>
    public void ShowSubVip(string needShowSubVip)
    {
        if (needShowSubVip == "true")
        {
            showSubVip = true;
        }
        else
        {
            showSubVip = false;
        }
        Debug.Log("=======showSubVip==="+ showSubVip+","+ needShowSubVip);
    }





    public void Share()
    {
        call("share");
    }


    //=================统计接口======================
    //累加事件
    public void StatisticsAccumulateEvent(string eventId, params string[ ] paramster)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            // paramster goes across as one string array; callers here pass key and value in turn,
            // e.g. "accessory_id" followed by the item ID.
            Android.Call("StatisticsAccumulate",eventId, paramster);
        }
        catch
        {
        }
    }
    // 计算事件
    //eventid：事件id
    //value：计算值
    //params：参数（key-value）
    public void StatisticsCalculateEvent(string eventId,int value, params string[ ] paramster)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("StatisticsCalculate",eventId, value,paramster);
        }
        catch
        {
        }
    }
    // 开始关卡
    // levelId: 关卡id
    public void StartLevel(string levelId)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("StartLevel", levelId);
        }
        catch
        {
        }
    }
    // 结束关卡
    // levelId: 关卡id
    public void FinishLevel(string levelId)
    {
        

        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("FinishLevel",levelId);
        }
        catch
        {
        }
    }
    // 设置玩家等级
    // level: 玩家等级
    public void SetPlayerLevel(int level)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("SetPlayerLevel",level);
        }
        catch
        {
        }
    }
    // 购买道具上报
    // item：道具名
    // number：数量
    // price：购买金额
    public void Buy(string item,int number,double price)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("buy", item,number,price);
        }
        catch
        {
        }
    }
    // 支付上报
    // money: 支付金额
    // coin: 购买虚拟币
    // source: 支付渠道
    public void Pay(double money,double coin, int source)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("pay",money,coin, source);
        }
        catch
        {
        }
    }
    // 游戏奖励
    // number: 奖励数量
    // source: 奖励渠道
    public void Bonus(int number,int source)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("bonus", number, source);
        }
        catch
        {
        }
    }
    /// <summary>
    /// Only the exact string "true" turns this on; InterstitialAd reads it at Start and on each
    /// resume.
    /// </summary>
    public void ShowInsternalAd3Minute(string msg)
    {
        _IsShowInsternalAd3Minute = msg == "true" ? true : false;
    }
    public void IsOldVersionLittleFish(string msg)
    {
        _IsOldVersionLittleFish = msg == "true" ? true : false;
    }
    public void IsTestMode(string msg)
    {
        _IsTestMode = msg == "true" ? true : false;
    }

    public void BannerFilled(string msg)
    {

    }
    public void BindFaceBook()
    {
        call("fBLogin");
    }
    public void GetMac()
    {
        call("GetMac");
    }

    public void CopyInviteCode(string inviteCode)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("CopyInviteCode", inviteCode);
        }
        catch
        {
        }
    }
    public void CopySuccess(string info)
    {
        Singleton<ApplicationManager>.Instance.AlertCopySuccess();
    }
    public void OpenGooglePlayGame(string packageName)
    {
        if (Android == null)
        {
            return;
        }

        try
        {
            Android.Call("OpenGooglePlayGame", packageName);
        }
        catch
        {
        }
    }

}
