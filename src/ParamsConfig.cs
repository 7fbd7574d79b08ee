/*
 * Holds tuning numbers edited in the asset; the game reads ConfigData's copies of them, not this
 * object.
 */
using UnityEngine;

/// <summary>
/// Game tuning values; ConfigData copies them into its statics on Awake.
/// </summary>
public class ParamsConfig : ScriptableObject
{
    public int Free_Time;
    /// <summary>
    /// Seconds between a tap on a box and its opening, used as an Invoke delay.
    /// </summary>
    public int Box_Open_Time;
    public float Upgrade_Chance;
    public float Free_Chance;
    public int Min_Mood;
    public int Max_Mood;
    public float Online_Time_Consume;
    public int Initial_Coin;
    public int IntervalAddMood;
    public int IncomeRadio;
    public int FishDoubleTime;
    public int BuffTime;
    public int Offline_Time_Consume;
    /// <summary>
    /// Hours; the accessory hours are added and the sum times 3600 caps offline seconds.
    /// </summary>
    public int Max_Offline_Time;
    public float Incom_Pro;
    public int TIME_START_CAL_INCOME;
    public int Initial_Fish;
    public int Interstitialtime;
    public float AD_Chance;
}
