/*
 * Copies tuning values from the serialized ParamsConfig into static fields during Awake, so they
 * can be read through the class without a reference to the instance. Readers only get these values
 * after this Awake has run.
 */
using UnityEngine;

public class ConfigData : Singleton<ConfigData>
{
    /// <summary>
    /// Static copies of ParamsConfig values; each is 0 or 0f until Awake assigns it.
    /// </summary>
    public static int Free_Time;
    public static int Box_Open_Time;
    public static float Upgrade_Chance;
    public static float Free_Chance;
    public static int Min_Mood;
    public static int Max_Mood;
    public static float Online_Time_Consume;
    public static int Initial_Coin;
    public static int IntervalAddMood;
    public static int IncomeRadio;
    public static int FishDoubleTime;
    public static int BuffTime;

    public static int Offline_Time_Consume;
    public static int Max_Offline_Time;

    public static float Incom_Pro;

    public static int TIME_START_CAL_INCOME;

    public static int Initial_Fish;

    public static int Interstitial_Time;

    public static float AD_Chance;
    
    public ParamsConfig paramsConfig;
    
    protected override void Awake ()
    {
        Free_Time = paramsConfig.Free_Time;
        Box_Open_Time = paramsConfig.Box_Open_Time;
        Upgrade_Chance = paramsConfig.Upgrade_Chance;
        Free_Chance = paramsConfig.Free_Chance;
        Min_Mood = paramsConfig.Min_Mood;
        Online_Time_Consume = paramsConfig.Online_Time_Consume;
        Initial_Coin = paramsConfig.Initial_Coin;
        IntervalAddMood = paramsConfig.IntervalAddMood;
        IncomeRadio = paramsConfig.IncomeRadio;
        FishDoubleTime = paramsConfig.FishDoubleTime;
        BuffTime = paramsConfig.BuffTime;
        
        Offline_Time_Consume = paramsConfig.Offline_Time_Consume;
        Max_Offline_Time = paramsConfig.Max_Offline_Time;

        Incom_Pro = paramsConfig.Incom_Pro;

        TIME_START_CAL_INCOME = paramsConfig.TIME_START_CAL_INCOME;

        Initial_Fish = paramsConfig.Initial_Fish;
        
        // The config field Interstitialtime is stored under the name Interstitial_Time.
        Interstitial_Time = paramsConfig.Interstitialtime;
        
        AD_Chance = paramsConfig.AD_Chance;
        
        Max_Mood = paramsConfig.Max_Mood;
        
        // Logs one value as a check that the config was applied.
        Debug.Log("Free_Time:" + Free_Time);
    }
}
