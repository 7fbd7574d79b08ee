/*
 * Holds a player's progress, currency, counters and timestamps as public fields, shared through
 * one instance that GetInstance creates on first use.
 */
using UnityEngine;

public class PlayerInfoData
{
    /// <summary>
    /// Null until the first GetInstance call; after that, every GetInstance call returns this same
    /// object.
    /// </summary>
    private static PlayerInfoData _Instance;

    public string PlayerID;
    public string InviteID;
    public string InvitedID;

    /// <summary>
    /// The amounts are stored as strings while CoinUnit is an int, so callers must convert them
    /// before doing arithmetic.
    /// </summary>
    public string FishAmount;
    public string CoinAmount;
    public int CoinUnit;

    public int Level;
    public int CatMaxLevel;

    public string CatsInScene1;
    public string CatsInScene2;
    public string CatsInScene3;

    public string GetAccessoryID;
    public string VipPoints;
    public string FishDailyState;
    public string BuyCatNeedFish;
    public string NoAdsState;

    public string NewPlayerState;
    public string AchievementFinishState;

    public string FirstLaunchTime;
    public string VipGetState;

    public int MergeTimes;
    public int ClickTimerTimes;
    public int BuyCatsTimes;
    public int SeeAdTimes;
    public int UseFeedTimes;
    public int SpinWheelLuckyTimes;
    public int ClickOnCat;
    public int AchivementMergeCat;

    public int ClameDailyBonus;
    public string LastTimeDailyBonus;
    public int PreDailyBonus;
    
    public string LastTimeOnline;

    /// <summary>
    /// Public, so code can also build separate instances that GetInstance never returns.
    /// </summary>
    public PlayerInfoData()
    {
    }

    public static PlayerInfoData GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new PlayerInfoData();
        }
        return _Instance;
    }
}
