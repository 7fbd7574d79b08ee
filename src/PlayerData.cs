/*
 * Keeps the player's progress in static fields and saves it to Unity PlayerPrefs under fixed
 * string keys, some of which are templates filled with a scene, slot, level or id through
 * string.Format. Load runs on its own before the first scene loads and fills every field, using a
 * default when a key is absent. Game code then changes the static fields and calls the matching
 * Save method to write them back, while other methods write their argument straight to PlayerPrefs
 * without touching a field. The time readers parse a stored time string and subtract it from
 * Helper.GetUtcTime to get elapsed time. ShopItemProfitPercent and TutorialId mirror their keys in
 * memory and stay null until Load has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerData
{
    #region Key

    /// <summary>
    /// These strings are the names under which data sits on the device, so changing any value makes
    /// existing saves unreadable under the new name.
    /// </summary>
    private const string KeyCoins           = "PlayerCoins";
    private const string KeyCoinsUnit           = "PlayerCoinsUnit";
    private const string KeyLevel           = "PlayerLevel";
    private const string KeyExp             = "PlayerExp";
    private const string KeyTime            = "PlayerTime";
    private const string KeyTimeOnline      = "PlayerTimeOnline";
    private const string KeyTimeShowGif     = "PlayKeyTimeShowGif";
    private const string KeyTimeShowDailyBonus = "PlayerKeyShowDailyBonus";
    private const string KeyTimeSpinLucky   = "PlayerTimeSpin";
    private const string KeyTimeTaskReset   = "TimeTaskReset";
    private const string KeyNumberTurnSpin  = "PlayerNumberTurnSpin";
    private const string KeyWatchAdsForFreeDiamonds = "PlayerTimeWatchAdsFreeDiamonds";
     private const string KeyLastTimeAppearBonusReward = "PlayerAppearBonus";
     private const string KeyLastTimeMultiRewardCoins = "PlayerMultiRewardCoins";
     private const string KeyTotalTimeMultiRewardCoins = "PlayerTotalTimeMultiRewardCoins";
    private const string KeyLevelUnlocked    = "PlayerLevelUnlocked";
    private const string KeyItemMoving      = "ItemMoving-{0}-{1}";
    /// <summary>
    /// Filled as scene index then slot index, so scene 1, slot 4 gives "ItemStatic-1-4".
    /// </summary>
    private const string KeyItemStatic      = "ItemStatic-{0}-{1}";
    /// <summary>
    /// Same scene-then-slot layout as KeyItemStatic, used by SaveMood and LoadItemMood.
    /// </summary>
    private const string KeyItemMood = "KeyItemMood-{0}-{1}";
    /// <summary>
    /// Filled with an item level, so each level keeps its own purchase count.
    /// </summary>
    private const string KeyItemBuyTimes    = "KeyItemBuyTimes-{0}";
    private const string KeyFishPrice       = "KeyItemFishPrice-{0}";
    private const string KeyItemSaveNode    = "NodeStatic,{0},{1},{2}";
    private const string KeyTotalItemMoving = "PlayerTotalItemMoving";
    /// <summary>
    /// Filled with an item level, one entry per ShopItemProfitPercent slot;
    /// KeyTotalProfitCoefficientItemSaved on the next line holds how many slots Load should read
    /// back.
    /// </summary>
    private const string KeyNumberBuyItem   = "ShopBuyTimeItem-{0}";
    private const string KeyTotalProfitCoefficientItemSaved = "ShopTotalBuyTimeSaved";
    private const string KeyTutorialId = "TutorialId-{0}";

    private const string KeyDefaultLanguage = "PlayerLanguage";

    private const string KeyFishBuff = "KeyFishBuff";
    private const string KeyBuffTime = "KeyBuffTime";
    private const string KeyCurrentScence = "KeyCurrentScence";
    private const string KeyFirstLaunch = "KeyFirstLaunch";
    private const string KeyCatMew = "KeyCatMew";
    private const string KeyTodayShow = "KeyTodayShowGif";
    private const string KeyLuckyCat = "KeyLuckyCat";
    private const string KeyAccessory = "KeyAccessory";
    private const string KeyUnlockTask = "KeyUnlockTask";
    private const string KeyFirstLaunchTime = "KeyFirstLaunchTime";
    private const string KeyShopAccessory = "KeyShop-{0}";
    private const string KeyAccessoryPoi = "KerAccessoryPoi-{0}";
    private const string KeyReduceTime = "KeyReduceTime";
    private const string KeyTaskState = "KeyTaskState-{0}";
    private const string KeyClamDailyBonus= "KeyClameDailyBonus";
    private const string KeyLastTimeFreeAd = "keyLatsTimeFreeAd";
    private const string KeyFreeFishTimes = "freefishtimes";
    private const string KeyLevelUnlockTime = "KeyLevelUnlockTime";
    private const string KeyLastTimeRealDay = "KeyLastTimeRealDay";
    private const string KeyMoneyPay = "KeyMoneyPay";
    private const string KeyVipClaim = "KeyVipClaim-{0}";
    private const string KeyDailyPerProfit = "KeyDailyPerProfit";
    private const string KeyDailyPerProfitUnit = "KeyDailyPerProfitUnit";
    private const string KeyClickOnCat  = "KeyClickOnCat";
    private const string KeyVipAccSaveScene = "KeyVipAccSaveScene-{0}";
    private const string KeyMergeOpen = "KeyMergeOpen";
    private const string KeyVipAdLastTimeDay = "KeyVipAdLastTimeDay";
    private const string KeyVipAdTimes = "KeyVipAdTimes";
    #endregion

    #region Data

    /// <summary>
    /// Static fields rather than constants, but they serve only as PlayerPrefs keys for task
    /// counters; assigning a new value at runtime would change where those counters are read and
    /// written.
    /// </summary>
    private static string KeyMergeTimes = "mergetime";
    private static string KeyAchientMergeCat = "achientMergeCat";
    private static string KeyClickTimer = "clicktimer";
    private static string KeyBuytimes = "buytimes";
    private static string KeySeeAds = "seeadstimes";
    private static string KeyUseFeeds = "usefeedtimes";
    private static string KeyWheelLucky = "wheelluckytime";

    public static int FishBuff;

    public static int BuffTime;

    /// <summary>
    /// Written to PlayerPrefs as a string through ToString and read back with double.Parse in Load,
    /// so both sides use the current culture's number format.
    /// </summary>
    public static double Coins;
    /// <summary>
    /// Always saved together with Coins by SaveCoins.
    /// </summary>
    public static int CoinUnit;

    /// <summary>
    /// Has no backing field: every get reads PlayerPrefs and every set writes it. Any stored value
    /// other than 1 reads as false.
    /// </summary>
    public static bool IsRemoveAds
    {
        get
        {
            return (PlayerPrefs.GetInt("RemoveAds", 0) == 1) ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt("RemoveAds", (value) ? 1 : 0);
        }
    }
    public static int Level;
    public static int LastLevelUnlocked;
    public static int _LastNumberTurnSpin;
    public static int _ClameDailyBonus;
    public static int _PreClameDailyBonus;

    public static int _PreTimeDay;
    public static bool _MergeOpen;

    /// <summary>
    /// Writes coins, unlocked level, level, buff time and fish buff. SaveFishBuff also reports a
    /// statistics event, so every Save call sends one.
    /// </summary>
    public static void Save()
    {
        SaveCoins();
        SaveUnlockItemLevel();
        SaveLevel();
        SaveBuffTime();
        SaveFishBuff();
    }

    /// <summary>
    /// Writes seven task counters. _AchivementMergeCat is not among them and is written only by
    /// SaveAchivement.
    /// </summary>
    public static void SaveTask() {
        SaveMergeTimes();
        SaveClickTimer();
        SaveBuyCat();
        SaveWatchAds();
        SaveUseFeed();
        SaveSpinWheelLucky();
        SaveClickOnCat();
    }

    /// <summary>
    /// Maps the three named states to their ints; any other value is stored as UnComplete. ID "a1"
    /// is written under "KeyTaskState-a1".
    /// </summary>
    public static void SaveTaskState(string ID, TaskRewardTypeEnums.TaskState state) {
        int taskState = (int)TaskRewardTypeEnums.TaskState.UnComplete;
        if (state == TaskRewardTypeEnums.TaskState.UnComplete) {
            taskState = (int)TaskRewardTypeEnums.TaskState.UnComplete;
        } else if (state == TaskRewardTypeEnums.TaskState.WaitReceive) {
            taskState = (int)TaskRewardTypeEnums.TaskState.WaitReceive;
        } else if (state == TaskRewardTypeEnums.TaskState.Claimed) {
            taskState = (int)TaskRewardTypeEnums.TaskState.Claimed;
        }
        PlayerPrefs.SetInt(string.Format(KeyTaskState, ID), taskState);
    }

    /// <summary>
    /// Kept as a float, while its unit is kept apart as an int by SaveDailyPerProfitUnit.
    /// </summary>
    public static void SaveDailyPerProfit(float perprofit) {
        PlayerPrefs.SetFloat(KeyDailyPerProfit, perprofit);
    }

    public static void SaveDailyPerProfitUnit(int perfitunit) {
        PlayerPrefs.SetInt(KeyDailyPerProfitUnit, perfitunit);
    }

    /// <summary>
    /// A missing key, or a stored int that matches none of the three states, comes back as
    /// UnComplete.
    /// </summary>
    public static TaskRewardTypeEnums.TaskState LoadTaskState(string ID) {
        int state = PlayerPrefs.GetInt(string.Format(KeyTaskState, ID), (int)TaskRewardTypeEnums.TaskState.UnComplete);
        TaskRewardTypeEnums.TaskState m_TaskState = TaskRewardTypeEnums.TaskState.UnComplete;
        if (state == (int)TaskRewardTypeEnums.TaskState.WaitReceive) {
            m_TaskState = TaskRewardTypeEnums.TaskState.WaitReceive;
        }else if (state == (int)TaskRewardTypeEnums.TaskState.UnComplete) {
            m_TaskState = TaskRewardTypeEnums.TaskState.UnComplete;
        } else if (state == (int)TaskRewardTypeEnums.TaskState.Claimed) {
            m_TaskState = TaskRewardTypeEnums.TaskState.Claimed;
        }
        return m_TaskState;
    }

    //save times merge
    public static void SaveMergeTimes() {
        PlayerPrefs.SetInt(KeyMergeTimes, _MergeTimes);
    }

    /// <summary>
    /// Called separately from SaveTask; Load reads the value back into _AchivementMergeCat.
    /// </summary>
    public static void SaveAchivement() {
        PlayerPrefs.SetInt(KeyAchientMergeCat, _AchivementMergeCat);
    }

    public static void SaveClickTimer() {
        PlayerPrefs.SetInt(KeyClickTimer, _ClickTimerTimes);
    }

    public static void SaveBuyCat() {
        PlayerPrefs.SetInt(KeyBuytimes, _BuyCatsTimes);
    }

    public static void SaveWatchAds() {
        PlayerPrefs.SetInt(KeySeeAds, _SeeAdTimes);
    }

    public static void SaveFishShopSeeAd() {
    }

    public static void SaveUseFeed() {
        PlayerPrefs.SetInt(KeyUseFeeds, _UseFeedTimes);
    }

    public static void SaveSpinWheelLucky() {
        PlayerPrefs.SetInt(KeyWheelLucky, _SpinWheelLuckyTimes);
    }

    public static void SaveClickOnCat() {
        PlayerPrefs.SetInt(KeyClickOnCat, _ClickOnCat);
    }

    public static void SaveUnlockItemLevel()
    {
        PlayerPrefs.SetInt(KeyLevelUnlocked, LastLevelUnlocked);
    }

    public static void SaveExp()
    {
    }

    public static void SaveDiamonds()
    {
    }

    public static void SaveTime()
    {
    }
    

    /// <summary>
    /// Writing 0 marks that a launch has been saved, since GetFirstLaunch returns -1 until this has
    /// been called.
    /// </summary>
    public static void SaveFirstLaunch() {
        PlayerPrefs.SetInt(KeyFirstLaunch, 0);
    }

    /// <summary>
    /// The string must be parseable by DateTime.Parse, because LoadFirstLaunchTime, TotalTime and
    /// the other readers parse it.
    /// </summary>
    public static void SaveFirstLaunchTime(string time) {
        PlayerPrefs.SetString(KeyFirstLaunchTime, time);
    }

    public static void SaveLevelUnlockTime(string time)
    {
        PlayerPrefs.SetString(KeyLevelUnlockTime, time);
    }

    /// <summary>
    /// Has no fallback time, unlike the other first-launch readers that fall back to the current
    /// UTC time.
    /// </summary>
    public static string LoadFirstLaunchTimeToString() {
        return PlayerPrefs.GetString(KeyFirstLaunchTime);
    }

    /// <summary>
    /// Gives the seconds since the stored unlock time: stored 10:00:00 and now 10:05:30 gives 330.
    /// With no stored value the fallback is the current UTC time, so the result is about 0. A
    /// stored string DateTime.Parse can't read throws FormatException.
    /// </summary>
    public static double LoadLevelUnlockTime()
    {
        DateTime lastUnlock = DateTime.Parse(PlayerPrefs.GetString(KeyLevelUnlockTime, Helper.GetUtcTimeString()));
        TimeSpan elapsed = Helper.GetUtcTime() - lastUnlock;
       
        return elapsed.TotalSeconds;
    }

    /// <summary>
    /// Same elapsed-seconds calculation as LoadLevelUnlockTime, measured from the first-launch
    /// time.
    /// </summary>
    public static double LoadFirstLaunchTime()
    {
        DateTime firstTime = DateTime.Parse(PlayerPrefs.GetString(KeyFirstLaunchTime, Helper.GetUtcTimeString()));

        TimeSpan elapsed = Helper.GetUtcTime() - firstTime;
  
        return elapsed.TotalSeconds;
    }
    
    /// <summary>
    /// Cuts elapsed seconds to a whole number before formatting, so 90.8 seconds is passed as 90.
    /// </summary>
    public static string LoadFirstLaunchTimeString() {
        DateTime firstTime = DateTime.Parse(PlayerPrefs.GetString(KeyFirstLaunchTime, Helper.GetUtcTimeString()));

        TimeSpan elapsed = Helper.GetUtcTime() - firstTime;

        return Helper.ConvertToTime((int)elapsed.TotalSeconds);
    }

    /// <summary>
    /// Whole hours since first launch, cut rather than rounded: 2 h 59 min gives "2". Adding
    /// string.Empty turns the int into a string.
    /// </summary>
    public static string TotalTime() {
        DateTime firstTime = DateTime.Parse(PlayerPrefs.GetString(KeyFirstLaunchTime, Helper.GetUtcTimeString()));
        TimeSpan timeUse = Helper.GetUtcTime() - firstTime;
        return (int)timeUse.TotalHours + string.Empty;
    }
    
    /// <summary>
    /// Unlike TotalTime, passes the full elapsed seconds as a float to Helper.GetTime.
    /// </summary>
    public static string TotalTimeActually() {
        DateTime firstTime = DateTime.Parse(PlayerPrefs.GetString(KeyFirstLaunchTime, Helper.GetUtcTimeString()));
        TimeSpan timeUse = Helper.GetUtcTime() - firstTime;
        return Helper.GetTime((float)timeUse.TotalSeconds);
    }

    /// <summary>
    /// Returns -1 when SaveFirstLaunch has never been called.
    /// </summary>
    public static int GetFirstLaunch() {
        return PlayerPrefs.GetInt(KeyFirstLaunch, -1);
    }

    public static int LoadCatMew() {
        return PlayerPrefs.GetInt(KeyCatMew, 0);
    }

    public static void SaveCatMew(int state) {
        PlayerPrefs.SetInt(KeyCatMew,state);
    }
    
    /// <summary>
    /// Coins goes in as text, so precision depends on double.ToString, while CoinUnit is stored as
    /// an int.
    /// </summary>
    public static void SaveCoins()
    {
        PlayerPrefs.SetString(KeyCoins, Coins.ToString());
        PlayerPrefs.SetInt(KeyCoinsUnit, CoinUnit);
    }

    public static void SaveLevel()
    {
        PlayerPrefs.SetInt(KeyLevel, Level);
    }

    /// <summary>
    /// Besides storing the value, reports the current FishBuff as the Fish_Total_Count statistic
    /// every time it runs, including through Save.
    /// </summary>
    public static void SaveFishBuff() {
        PlayerPrefs.SetInt(KeyFishBuff, FishBuff);
        UnityCallAndroid.instance.StatisticsCalculateEvent("Fish_Total_Count", FishBuff, null);
    }

    public static void SaveBuffTime() {
        PlayerPrefs.SetInt(KeyBuffTime, BuffTime);
    }

    /// <summary>
    /// The level comes first in the arguments, but the key is built from scene and slot only.
    /// </summary>
    public static void SaveItemStatic(int item_level, int scenceindex, int index)
    {
        PlayerPrefs.SetInt(string.Format(KeyItemStatic, scenceindex, index), item_level);
    }

    //shop
    public static void SaveItemShopAccessory(string nameId, int flag) {
        PlayerPrefs.SetInt(string.Format(KeyShopAccessory, nameId), flag);
    }

    //shop acessory poi
    public static void SaveItemShopAccessoryPoi(string Id, int PoiX, int PoiY) {
        PlayerPrefs.SetString(string.Format(KeyAccessoryPoi, Id), PoiX + "," + PoiY);
    }

    /// <summary>
    /// Returns null when no position was saved; otherwise splits on the comma, so "3,-2" gives [3,
    /// -2]. A stored value without a comma throws on index 1.
    /// </summary>
    public static int[] LoadAccessoryPoi(string id) {
        int[] posArray = null;
        string posStr = PlayerPrefs.GetString(string.Format(KeyAccessoryPoi, id), string.Empty);
        if (!posStr.Equals(string.Empty)) {
            posArray = new int[2];
            posArray[0] = int.Parse(posStr.Split(new char[] {','})[0]);
            posArray[1] = int.Parse(posStr.Split(new char[] { ',' })[1]);
        }
        return posArray;
    }

    public static void SaveReduceTime(float time) {
        PlayerPrefs.SetFloat(KeyReduceTime, time);
    }

    /// <summary>
    /// No default given, so a missing key reads as 0.
    /// </summary>
    public static float LoadReduceTime() {
        return PlayerPrefs.GetFloat(KeyReduceTime);
    }

    public static int LoadItemShopAccessory(string nameId) {
        return PlayerPrefs.GetInt(string.Format(KeyShopAccessory, nameId), 0);
    }

    /// <summary>
    /// -1 when nothing has been saved for that scene and slot.
    /// </summary>
    public static int LoadLevelItemStatic(int scenceindex, int index)
    {
        return PlayerPrefs.GetInt(string.Format(KeyItemStatic, scenceindex, index), -1);
    }

    //Save and Load Vip Daily Reward
    public static void SaveVipClaim(int vipgrade , string Claim) {
        PlayerPrefs.SetString(string.Format(KeyVipClaim, vipgrade), Claim);
    }

    public static string LoadVipClaim(int vipgrade) {
        return PlayerPrefs.GetString(string.Format(KeyVipClaim, vipgrade), "false");
    }

    /// <summary>
    /// The mood value comes first; scence index and slot form the key in the same layout as
    /// KeyItemStatic.
    /// </summary>
    public static void SaveMood(int mood, int scenceIndex, int index) {
        PlayerPrefs.SetInt(string.Format(KeyItemMood, scenceIndex, index), mood);
    }

    /// <summary>
    /// -1 when no mood has been saved for that slot.
    /// </summary>
    public static int LoadItemMood(int scenceIndex, int index) {
        return PlayerPrefs.GetInt(string.Format(KeyItemMood, scenceIndex, index), -1);
    }

    public static void SaveCurrentScence(int scence) {
        PlayerPrefs.SetInt(KeyCurrentScence, scence);
    }

    public static int LoadCurrentScence() {
        return PlayerPrefs.GetInt(KeyCurrentScence, 0);
    }

    /// <summary>
    /// Reads then writes one more. Because LoadBuyTimes defaults to 1, the first call on a new
    /// level stores 2.
    /// </summary>
    public static void SaveAddBuyTimes(int level) {
        PlayerPrefs.SetInt(string.Format(KeyItemBuyTimes, level), LoadBuyTimes(level) + 1);
    }
    
    public static void SetBuyTimes(int level, int times) {
        PlayerPrefs.SetInt(string.Format(KeyItemBuyTimes, level), times);
    }

    public static int LoadBuyTimes(int level)
    {
        return PlayerPrefs.GetInt(string.Format(KeyItemBuyTimes, level), 1);
    }

    public static void SaveFishPrice(int level, int fishPrice)
    {
        PlayerPrefs.SetInt(string.Format(KeyFishPrice, level), fishPrice);
    }

    /// <summary>
    /// The second argument is returned when no price has been saved for that level.
    /// </summary>
    public static int LoadFishPrice(int level, int fishPrice)
    {
        return PlayerPrefs.GetInt(string.Format(KeyFishPrice, level), fishPrice);
    }

    /// <summary>
    /// Keeps the in-memory list and PlayerPrefs in step. A level inside the list overwrites its
    /// slot. A level past the end pads with zeros: with Count 2 and itemLevel 5, zeros go into
    /// slots 2 to 4, numberBuy into slot 5, and the stored total becomes 6. The per-level key is
    /// written in both cases. Padded slots get no key, but Load reads missing keys as 0, so the
    /// list rebuilds the same. A negative level throws, and the list must exist, so Load has to
    /// have run.
    /// </summary>
    public static void SaveItemProfitCoefficient(int itemLevel, int numberBuy) {
        if (itemLevel < ShopItemProfitPercent.Count) {
            ShopItemProfitPercent[itemLevel] = numberBuy;
        } else {
            for(int i = ShopItemProfitPercent.Count; i < itemLevel; i++) {
                ShopItemProfitPercent.Add(0);
            }
            ShopItemProfitPercent.Add(numberBuy);
            PlayerPrefs.SetInt(KeyTotalProfitCoefficientItemSaved, ShopItemProfitPercent.Count);
        }
        PlayerPrefs.SetInt(string.Format(KeyNumberBuyItem, itemLevel.ToString()), numberBuy);
    }

    /// <summary>
    /// Levels past the end give 0, the same value padded slots hold.
    /// </summary>
    public static int GetNumberBuyItemProfitCoefficient(int itemLevel) {
        if(itemLevel < ShopItemProfitPercent.Count) {
            return ShopItemProfitPercent[itemLevel];
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Writes the value of _LastTimeOnline; Load filled it first from this same key.
    /// </summary>
    public static void SaveLastTimeOnline()
    {
        PlayerPrefs.SetString(KeyTimeOnline, _LastTimeOnline);
        Debug.Log("==SaveLastTimeOnline========" + _LastTimeOnline);
    }

    /// <summary>
    /// Kept as the text "true" or "false"; LoadTodayShow returns "true" when the key is missing.
    /// </summary>
    public static void SaveTodayShow(string showgift) {
        PlayerPrefs.SetString(KeyTodayShow, showgift);
    }

    public static string LoadTodayShow() {
        return PlayerPrefs.GetString(KeyTodayShow, "true");
    }

    /// <summary>
    /// Stored as text, and its loader returns "false" when nothing is saved; the accessory and task
    /// unlock pairs below work the same way.
    /// </summary>
    public static void SaveUnlockLuckyCat(string unlock) {
        PlayerPrefs.SetString(KeyLuckyCat, unlock);
    }

    public static string LoadUnlockLuckyCat() {
        return PlayerPrefs.GetString(KeyLuckyCat, "false");
    }

    public static void SaveUnlockAccessory(string unclock) {
        PlayerPrefs.SetString(KeyAccessory, unclock);
    }

    public static string LoadUnlockAccessory() {
        return PlayerPrefs.GetString(KeyAccessory, "false");
    }

    public static void SaveUnlockTask(string unclock) {
        PlayerPrefs.SetString(KeyUnlockTask, unclock);
    }

    public static string LoadUnlockTask() {
        return PlayerPrefs.GetString(KeyUnlockTask, "false");
    }

    public static void SaveLastTimeShowGif()
    {
        PlayerPrefs.SetString(KeyTimeShowGif, _LastTimeShowGif);
    }

    public static void SaveLastTimeTask() {
        PlayerPrefs.SetString(KeyTimeTaskReset, _LastTimeDailyTask);
    }

    /// <summary>
    /// Returns a time string, not a count, and also caches it in _LastTimeFreeAd. Fallbacks are
    /// layered: stored free-ad time, else stored first-launch time, else current UTC time.
    /// </summary>
    public static string LoadFreeFishAdTimes() {
        _LastTimeFreeAd = PlayerPrefs.GetString(KeyLastTimeFreeAd, PlayerPrefs.GetString(KeyFirstLaunchTime, Helper.GetUtcTimeString()));
        return _LastTimeFreeAd;
    }
    
    
    public static void SaveLastTimeWatchAd() {
        PlayerPrefs.SetString(KeyLastTimeFreeAd, _LastTimeFreeAd);
    }

    public static void SaveFreeFishTime() {
        PlayerPrefs.SetInt(KeyFreeFishTimes, _FreeFishTimes);
    }

    /// <summary>
    /// Uses the same layered fallback as LoadFreeFishAdTimes. Load fills _LastTimeDailyTask from
    /// this key with a different fallback, Helper.GetDefaultUTCTimeString, so on a new install the
    /// value depends on which one ran last.
    /// </summary>
    public static string LoadLastTimeTask() {
        _LastTimeDailyTask = PlayerPrefs.GetString(KeyTimeTaskReset, PlayerPrefs.GetString(KeyFirstLaunchTime, Helper.GetUtcTimeString()));
        return _LastTimeDailyTask;
    }

    public static void SaveLastTimeSpinLucky()
    {
        PlayerPrefs.SetString(KeyTimeSpinLucky, _LastTimeSpinLucky);
    }

    public static void SaveNumberTurnSpin()
    {
        PlayerPrefs.SetInt(KeyNumberTurnSpin, _LastNumberTurnSpin);
    }

    /// <summary>
    /// Indexes TutorialId by the enum's int value. The list has as many entries as
    /// TutorialEnums.GetSizeTutorial returned during Load, and an id past that throws.
    /// </summary>
    public static bool IsTutorialCompleted(TutorialEnums.TutorialId id) {
        return TutorialId[(int)id] == 1;
    }
    
    /// <summary>
    /// Updates the in-memory list first so IsTutorialCompleted sees the change at once, then saves
    /// it under "TutorialId-" plus the id's int.
    /// </summary>
    public static void SaveTutorial(TutorialEnums.TutorialId id, bool isComplete) {
        TutorialId[(int)id] = isComplete ? 1 : 0;
        PlayerPrefs.SetInt(string.Format(KeyTutorialId, ((int)id).ToString()), isComplete ? 1 : 0);
    }
    
    public static void SaveLastTimeWatchAdsForFreeDiamonds()
    {
        PlayerPrefs.SetString(KeyWatchAdsForFreeDiamonds, _LastTimeWatchAdsForFreeDiamonds);
    }

     public static void SaveLastTimeAppearBonusReward()
     {
         PlayerPrefs.SetString(KeyLastTimeAppearBonusReward, _LastTimeAppearBonusReward);
     }

     public static void SaveLastTimeMultiRewardCoins()
     {
         PlayerPrefs.SetString(KeyLastTimeMultiRewardCoins, _LastTimeMultiRewardCoins);
     }

     public static void SaveTotalTimeMultiRewardCoins()
     {
     }

    public static void SaveDefaultLanguage()
    {
        PlayerPrefs.SetString(KeyDefaultLanguage, DefaultLanguage);
    }

    /// <summary>
    /// Writes the argument, not _ClameDailyBonus, so callers must update that field themselves if
    /// they read it later; Load fills it from this key.
    /// </summary>
    public static void SaveDailyBonus(int dailyBonus) {
        PlayerPrefs.SetInt(KeyClamDailyBonus,dailyBonus);
    }

    /// <summary>
    /// Stored under KeyLastTimeRealDay, which Load reads into _PreTimeDay.
    /// </summary>
    public static void SavePreDailyBonus(int predaily) {
        PlayerPrefs.SetInt(KeyLastTimeRealDay, predaily);
    }

    /// <summary>
    /// Sets the field and the stored value together, so they match.
    /// </summary>
    public static void SaveLastTimeDailyBonus(string _lastTime) {
        _LastTimeDailyBonus = _lastTime;
        PlayerPrefs.SetString(KeyTimeShowDailyBonus, _lastTime);
    }

    /// <summary>
    /// Falls back to Helper.GetNowToString, not the UTC helpers used by the other time fields.
    /// </summary>
    public static string LoadLastTimeDailyBonus() {
        _LastTimeDailyBonus = PlayerPrefs.GetString(KeyTimeShowDailyBonus, Helper.GetNowToString());
        return _LastTimeDailyBonus;
    }

    /// <summary>
    /// Refreshes _MoneyPay from storage, dropping any change to it that has not been saved.
    /// </summary>
    public static float LoadMoneyPay() {
        _MoneyPay = PlayerPrefs.GetFloat(KeyMoneyPay, 0);
        return _MoneyPay;
    }

    public static void SaveMoneyPay() {
        PlayerPrefs.SetFloat(KeyMoneyPay, _MoneyPay);
    }

    /// <summary>
    /// -1 when no scene is saved for that id.
    /// </summary>
    public static int LoadAccScene(string id) {
        return PlayerPrefs.GetInt(string.Format(KeyVipAccSaveScene, id), -1);
    }

    public static void SaveAccScene(string id, int scene) {
        PlayerPrefs.SetInt(string.Format(KeyVipAccSaveScene, id), scene);
    }

    /// <summary>
    /// Stored as text. Load treats anything but exactly "true" as false, and a missing key as true.
    /// </summary>
    public static void SaveMergeOpen() {
        PlayerPrefs.SetString(KeyMergeOpen, _MergeOpen ? "true" : "false");
    }

    public static void SaveVipLastAdTimeDay() {
        PlayerPrefs.SetInt(KeyVipAdLastTimeDay, _VipLastAdTimeDay);
    }

    public static void SaveVipAdTimes() {
        PlayerPrefs.SetInt(KeyVipAdTimes, _VipAdTimes);
    }
    #region load data
    /// <summary>
    /// Time strings filled by Load and written back by the matching Save methods.
    /// </summary>
    public static string _LastTimeOnline;
    public static string _LastTimeSpinLucky;
    public static string _LastTimeWatchAdsForFreeDiamonds;
     public static string _LastTimeAppearBonusReward;
     public static string _LastTimeMultiRewardCoins;

    public static string _LastTimeShowGif;
    public static string _LastTimeDailyTask;

    public static string _LastTimeFreeAd;

    public static string _LastTimeDailyBonus;


    /// <summary>
    /// Null until Load runs; the shop-coefficient and tutorial methods use them without checking.
    /// </summary>
    static List<int> ShopItemProfitPercent;
    static List<int> TutorialId;

    /// <summary>
    /// Hold the coin amount and unit as they were at load time.
    /// </summary>
    private static double _LastCoinSaved;
    private static int _LastCoinUnitSaved;
    private static double _LastCocaSaved;
    private static int _LastCocaUnitSaved;

    public static string DefaultLanguage;

    /// <summary>
    /// The attribute makes Unity run this before the first scene loads, so scene scripts find the
    /// fields already filled. Calling it again reloads everything and rebuilds both lists, dropping
    /// changes that have not been saved. Each Helper default is computed even when its key exists.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Load()
    {
        // double.Parse throws if the stored text can't be read as a number in the current culture.
        Coins = double.Parse(PlayerPrefs.GetString(KeyCoins,GameConfig.Initial_Coin.ToString()));
        CoinUnit = PlayerPrefs.GetInt(KeyCoinsUnit,0);

        // A new player starts with level 9 and unlocked level 1.
        LastLevelUnlocked = PlayerPrefs.GetInt(KeyLevelUnlocked, 1);
        Level = PlayerPrefs.GetInt(KeyLevel, 9);

        ShopItemProfitPercent = new List<int>();
        // Rebuilds the list from the saved count, reading each per-level key with 0 for any
        // missing slot.
        int totalProfitCoeffSaved = PlayerPrefs.GetInt(KeyTotalProfitCoefficientItemSaved, 0);
        for(int i = 0; i < totalProfitCoeffSaved; i++) {
            ShopItemProfitPercent.Add(PlayerPrefs.GetInt(string.Format(KeyNumberBuyItem, i.ToString()), 0));
        }

        _LastCoinSaved = Coins;
        _LastCoinUnitSaved = CoinUnit;

        // Unlike the time fields below, this one falls back to the current UTC time rather than
        // Helper.GetDefaultUTCTimeString.
        _LastTimeOnline = PlayerPrefs.GetString(KeyTimeOnline, Helper.GetUtcTimeString());
        _LastTimeShowGif = PlayerPrefs.GetString(KeyTimeShowGif, Helper.GetDefaultUTCTimeString());
        _LastTimeSpinLucky = PlayerPrefs.GetString(KeyTimeSpinLucky, Helper.GetDefaultUTCTimeString());
        _LastTimeWatchAdsForFreeDiamonds = PlayerPrefs.GetString(KeyWatchAdsForFreeDiamonds, Helper.GetDefaultUTCTimeString());
        _LastTimeAppearBonusReward = PlayerPrefs.GetString(KeyLastTimeAppearBonusReward, Helper.GetDefaultUTCTimeString());
        _LastTimeMultiRewardCoins = PlayerPrefs.GetString(KeyLastTimeMultiRewardCoins, Helper.GetDefaultUTCTimeString());

        TutorialId = new List<int>();
        // Sized by the current enum count, so tutorials added since the last save read as not
        // complete (0).
        int totalTutorial = TutorialEnums.GetSizeTutorial();
        for (int i = 0; i < totalTutorial; i++) {
            TutorialId.Add(PlayerPrefs.GetInt(string.Format(KeyTutorialId, i.ToString()), 0));
        }

        DefaultLanguage = PlayerPrefs.GetString(KeyDefaultLanguage, LanguageEnums.GetLanguageDevice());

        FishBuff = PlayerPrefs.GetInt(KeyFishBuff, GameConfig.Initial_Fish);
        BuffTime = PlayerPrefs.GetInt(KeyBuffTime, 0);

        Debug.Log("loadData");

        _MergeTimes = PlayerPrefs.GetInt(KeyMergeTimes, 0);
        _AchivementMergeCat = PlayerPrefs.GetInt(KeyAchientMergeCat, 0);
        _ClickTimerTimes = PlayerPrefs.GetInt(KeyClickTimer, 0);
        _BuyCatsTimes = PlayerPrefs.GetInt(KeyBuytimes, 0);
        _SeeAdTimes = PlayerPrefs.GetInt(KeySeeAds, 0);
        _UseFeedTimes = PlayerPrefs.GetInt(KeyUseFeeds, 0);
        _SpinWheelLuckyTimes = PlayerPrefs.GetInt(KeyWheelLucky, 0);

        _LastTimeDailyTask = PlayerPrefs.GetString(KeyTimeTaskReset, Helper.GetDefaultUTCTimeString());

        _DailyPerProfit = PlayerPrefs.GetFloat(KeyDailyPerProfit, 0);
        _DailyPerProfitUnit = PlayerPrefs.GetInt(KeyDailyPerProfitUnit, 0);

        _ClickOnCat = PlayerPrefs.GetInt(KeyClickOnCat, 0);
        _FreeFishTimes = PlayerPrefs.GetInt(KeyFreeFishTimes, 0);

        _ClameDailyBonus = PlayerPrefs.GetInt(KeyClamDailyBonus, 0);
        _PreTimeDay = PlayerPrefs.GetInt(KeyLastTimeRealDay, 0);

        _MoneyPay = PlayerPrefs.GetFloat(KeyMoneyPay, 0);

        // True when the key is missing.
        _MergeOpen = "true" == PlayerPrefs.GetString(KeyMergeOpen, "true");


        _VipAdTimes = PlayerPrefs.GetInt(KeyVipAdTimes, 0);
        _VipLastAdTimeDay = PlayerPrefs.GetInt(KeyVipAdLastTimeDay, 0);

        tokens = PlayerPrefs.GetInt(KeyTokens, 0);
        // Token progress starts at 60 when nothing is saved, while tokens and stage start at 0.
        TokenCurProgess = PlayerPrefs.GetInt(KeyTokenCurPro, 60);
        TokenStage = PlayerPrefs.GetInt(KeyTokenCurBuffStage, 0);

        // Both stay null when nothing has been saved.
        UUID = PlayerPrefs.GetString(KeyUUID, null);
        InviteCode = PlayerPrefs.GetString(KeyInviteCode, null);
    }

    #endregion

    #region merge

    /// <summary>
    /// Counters read in Load and written by SaveTask.
    /// </summary>
    public static int _MergeTimes;//mergetimes
    public static int _ClickTimerTimes;//clicktimertimes
    public static int _BuyCatsTimes;//buy cats times
    public static int _SeeAdTimes;//seeadstimes
    public static int _UseFeedTimes;//use food times
    public static int _SpinWheelLuckyTimes;//whellLuckTimes

    public static int LoginHourTime;

    public static int _ClickOnCat;//click cat
    public static int _AchivementMergeCat;//AchivementMergeCat

    public static float _DailyPerProfit;
    public static int _DailyPerProfitUnit;
    #endregion

    #region Free Fish
    public static int _FreeFishTimes;
    #endregion
    public static float _MoneyPay;

    #region vip store

    private static int _currentVipGrade;
    public static int _VipLastAdTimeDay;
    public static int _VipAdTimes;

    #endregion
    #region token
    public static int tokens;
    public static int TokenCurProgess;
    public static int TokenStage;

    public static string UUID;
    public static string InviteCode;

    private static string KeyTokenTask = "KeyTokenTask-{0}";
    private static string KeyExchangeReward = "KeyExchangReward-{0}";

    /// <summary>
    /// These three keys and the two below are read in Load for tokens, progress, stage, UUID and
    /// invite code.
    /// </summary>
    private static string KeyTokens = "keyTokens";
    private static string KeyTokenCurPro = "KeyTokenCurPro";
    private static string KeyTokenCurBuffStage = "KeyTokenCurBuffStage";

    private static string KeyUUID = "KeyUUID";
    private static string keyTaskGetToken = "keyTaskGetToken-{0}";

    private static string KeyInviteCode = "KeyInviteCode";

    private static string KeyRewardIds = "KeyRewardIds";
#endregion
    public static int MaxScence = 3;

    #endregion
}
