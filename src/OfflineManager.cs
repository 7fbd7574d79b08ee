using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using static ActionEnums;

/// <summary>
/// Offline earnings: the board's income (without the fish buff) for the time away, capped at
/// Max_Offline_Time plus the accessory hours and divided by Offline_Time_Consume. Closing the panel
/// collects it, a video doubles it, a fish triples it. The day's login bonus follows.
/// </summary>
public class OfflineManager : Singleton<OfflineManager>, IDialog
{
    [Header("UI")]
    [SerializeField]
    private UIOfflineManager _UIOfflineManager;

    // Shorter absences earn nothing and open no panel.
    private const double MinOfflineSeconds = 60d;

    private double _Revenue;
    private int _RevenueUnit;
    private double _OfflineSeconds;
    private bool _IsEnable;

    public void EnableOfflineProfitCat(bool resetAll)
    {
        Timing.RunCoroutine(_EnumeratorOffline(resetAll));
    }

    /// <summary>
    /// Waits a frame: at start GameManager hands the board to EarningManager after this call.
    /// resetAll starts afresh; otherwise a resume while the panel still shows adds to it.
    /// </summary>
    private IEnumerator<float> _EnumeratorOffline(bool resetAll)
    {
        yield return Timing.WaitForSeconds(0f);
        // An imported record (PlayerInfo) may hold no last-online time: then no time away counts.
        double seconds = PlayerData._LastTimeOnline == string.Empty ? 0 : (Helper.GetUtcTime() - DateTime.Parse(PlayerData._LastTimeOnline)).TotalSeconds;
        // The time away is paid once.
        PlayerData._LastTimeOnline = Helper.GetUtcTimeString();
        PlayerData.SaveLastTimeOnline();
        double maxSeconds = (ConfigData.Max_Offline_Time + Singleton<AccessoryManager>.InstanceAwake().GetOfflineTime()) * 3600d;
        if (seconds > maxSeconds)
        {
            seconds = maxSeconds;
        }
        if (resetAll || !_IsEnable)
        {
            _Revenue = 0;
            _RevenueUnit = 0;
            _OfflineSeconds = 0;
        }
        if (seconds >= MinOfflineSeconds)
        {
            EarningManager earning = Singleton<EarningManager>.Instance;
            double value = earning.GetLuckyCatPerIncome() * seconds / ConfigData.Offline_Time_Consume;
            Helper.AddValue(ref _Revenue, ref _RevenueUnit, value, earning.GetLuckyCatPerIncomeUnit());
            _OfflineSeconds += seconds;
        }
        if (_Revenue > 0)
        {
            _UIOfflineManager.UpdateTextRevenue(Singleton<ApplicationManager>.Instance.AppendDoubleFromUnit(_Revenue, _RevenueUnit));
            _UIOfflineManager.UpdateOfflineTime(_OfflineSeconds);
            if (!_IsEnable)
            {
                Singleton<ApplicationManager>.Instance.SetDialog(this);
                EnableHud();
            }
        }
        else if (!_IsEnable)
        {
            EnableDailyBonus();
        }
    }

    public void EnableHud()
    {
        _IsEnable = true;
        _UIOfflineManager.EnableHud();
        Singleton<GameManager>.Instance.DisableTouch();
    }

    /// <summary>
    /// Closing collects the plain revenue.
    /// </summary>
    public void DisableHud()
    {
        Collect(1);
    }

    public void LoadRewardAd()
    {
        this.ExecuteVideoAds(() => { Collect(2); }, Singleton<ApplicationManager>.Instance.AlertAdIsLoading);
        _UIOfflineManager.DiableAd();
    }

    /// <summary>
    /// UIOfflineManager.WatchAdsFor3 has spent the fish.
    /// </summary>
    public void UseFishAdd()
    {
        Collect(3);
    }

    public void UpdateFish()
    {
        _UIOfflineManager.EnableFish();
    }

    private void Collect(int times)
    {
        if (!_IsEnable)
        {
            return;
        }
        _IsEnable = false;
        Helper.AddValue(ref PlayerData.Coins, ref PlayerData.CoinUnit, _Revenue * times, _RevenueUnit);
        PlayerData.SaveCoins();
        this.PostActionEvent(ActionID.RefreshUICoins);
        _Revenue = 0;
        _RevenueUnit = 0;
        _UIOfflineManager.Close();
        Singleton<ApplicationManager>.Instance.UnSetDialog(this);
        Singleton<GameManager>.Instance.EnableTouch();
        EnableDailyBonus();
    }

    /// <summary>
    /// On the first start of a new day (day of month, as UpdateVipAdTime) the login counter goes
    /// up and the daily bonus opens.
    /// </summary>
    private void EnableDailyBonus()
    {
        int day = Helper.GetTime().Day;
        if (PlayerData._PreTimeDay == day)
        {
            return;
        }
        PlayerData._PreTimeDay = day;
        PlayerData.SavePreDailyBonus(day);
        PlayerData._ClameDailyBonus++;
        PlayerData.SaveDailyBonus(PlayerData._ClameDailyBonus);
        Singleton<DailyBonusManager>.Instance.EnableHud();
    }
}
