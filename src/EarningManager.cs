using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using static ActionEnums;

/// <summary>
/// Earns the board's income once a second. A cat earns its level's price (initial_coins) times
/// Incom_Pro divided by IncomeRadio each second; the sum is raised by the IncreaseEarnCoins
/// equipment percent, then multiplied by 5 while the fish buff runs (1 otherwise) plus the
/// accessory gain. The buff counts down here.
/// </summary>
public class EarningManager : Singleton<EarningManager>
{
    [Header("Data")]
    [SerializeField]
    private ItemNodeGroupData _ItemNodeGroupData;

    private NodeComponent[][] _Rooms;

    private CoroutineHandle _HandleEarning;

    private Action<object> HandleBuffTimeUpdate;
    private Action<object> HandleUpdateEarningCoins;

    private int _BuffTime;
    private float _EarnPercent;
    private bool _IsPauseUI;

    // Income per second now, and without the fish buff (lucky cat, offline, wheel).
    private double _PerSec;
    private int _PerUnit;
    private double _LuckyPerSec;
    private int _LuckyPerUnit;

    protected override void Awake()
    {
        base.Awake();
        RegisterAction();
    }

    protected override void OnDestroy()
    {
        Timing.KillCoroutines(_HandleEarning);
        UnRegisterAction();
        base.OnDestroy();
    }

    private void RegisterAction()
    {
        HandleBuffTimeUpdate = (object param) => { Instance.OnBuffTimeUpdate(); };
        HandleUpdateEarningCoins = (object param) => { Instance.OnUpdateEarningCoins(); };
        this.RegisterActionEvent(ActionID.BuffTimeUpdate, HandleBuffTimeUpdate);
        this.RegisterActionEvent(ActionID.UpdateEarningCoins, HandleUpdateEarningCoins);
    }

    private void UnRegisterAction()
    {
        this.RemoveActionEvent(ActionID.BuffTimeUpdate, HandleBuffTimeUpdate);
        this.RemoveActionEvent(ActionID.UpdateEarningCoins, HandleUpdateEarningCoins);
    }

    /// <summary>
    /// GameManager hands over its three room arrays once the board is loaded; they are read in
    /// place, so later merges and drops count at once.
    /// </summary>
    public void RegisterItemsDatas(NodeComponent[] room0, NodeComponent[] room1, NodeComponent[] room2)
    {
        _Rooms = new NodeComponent[][] { room0, room1, room2 };
        // EquipmentManager posts UpdateEarningCoins in its Awake, maybe before ours.
        _EarnPercent = Singleton<EquipmentManager>.InstanceAwake().GetPercents(EquipmentEnums.AbilityId.IncreaseEarnCoins);
        _BuffTime = PlayerData.BuffTime;
        if (_BuffTime > 0)
        {
            Singleton<GameManager>.Instance.FullMood();
        }
        Singleton<UIGameManager>.InstanceAwake().UpdateTimeBuff(_BuffTime);
        UpdateTextIncome();
        Timing.KillCoroutines(_HandleEarning);
        _HandleEarning = Timing.RunCoroutine(_EnumeratorEarning());
    }

    private IEnumerator<float> _EnumeratorEarning()
    {
        yield return Timing.WaitForSeconds(ConfigData.TIME_START_CAL_INCOME);
        while (true)
        {
            OnEarning();
            yield return Timing.WaitForSeconds(1f);
        }
    }

    private void OnEarning()
    {
        CalculateIncome();
        Helper.AddValue(ref PlayerData.Coins, ref PlayerData.CoinUnit, _PerSec, _PerUnit);
        PlayerData.SaveCoins();
        UpdateTextIncome();
        if (_BuffTime > 0)
        {
            _BuffTime--;
            Singleton<UIGameManager>.Instance.UpdateTimeBuff(_BuffTime);
            if (_BuffTime == 0)
            {
                Singleton<GameManager>.Instance.ResetMood();
            }
        }
    }

    private void UpdateTextIncome()
    {
        // The pause set when a panel opens lifts once no dialog is open.
        if (_IsPauseUI && !Singleton<ApplicationManager>.Instance.IsDialogEnable)
        {
            _IsPauseUI = false;
        }
        if (_IsPauseUI)
        {
            return;
        }
        CalculateIncome();
        UIGameManager ui = Singleton<UIGameManager>.Instance;
        ui.UpdateTotalIncome(Singleton<ApplicationManager>.Instance.AppendDoubleFromUnit(PlayerData.Coins, PlayerData.CoinUnit));
        ui.UpdateTextIncomePerSec(Singleton<ApplicationManager>.Instance.AppendDoubleFromUnit(_PerSec, _PerUnit) + "/s");
        ui.CanBuyIfCoinEnough();
    }

    private void CalculateIncome()
    {
        double value = 0;
        int unit = 0;
        if (_Rooms != null)
        {
            for (int i = 0; i < _Rooms.Length; i++)
            {
                for (int j = 0; j < _Rooms[i].Length; j++)
                {
                    NodeComponent node = _Rooms[i][j];
                    if (ReferenceEquals(node, null) || node.GetPoolId() != PoolEnums.PoolId.BaseItemGrid)
                    {
                        continue;
                    }
                    ItemNodeData data = _ItemNodeGroupData.GetDataItemWithLevel(node.GetLevel());
                    Helper.AddValue(ref value, ref unit, (double)data.initial_coins * ConfigData.Incom_Pro / ConfigData.IncomeRadio, data.initial_coins_unit);
                }
            }
        }
        value *= 1f + _EarnPercent;
        float gain = Singleton<AccessoryManager>.InstanceAwake().GetBuffTimes();
        _LuckyPerSec = value * (1f + gain);
        _LuckyPerUnit = unit;
        Helper.FixUnit(ref _LuckyPerSec, ref _LuckyPerUnit);
        _PerSec = value * ((_BuffTime > 0 ? 5f : 1f) + gain);
        _PerUnit = unit;
        Helper.FixUnit(ref _PerSec, ref _PerUnit);
    }

    /// <summary>
    /// A fish fed (or a video) changed PlayerData.BuffTime: take it over so the next tick counts
    /// down from the new time instead of writing the old one back.
    /// </summary>
    private void OnBuffTimeUpdate()
    {
        bool start = _BuffTime == 0 && PlayerData.BuffTime > 0;
        _BuffTime = PlayerData.BuffTime;
        if (start && _Rooms != null)
        {
            Singleton<GameManager>.Instance.FullMood();
        }
        UpdateTextIncome();
    }

    private void OnUpdateEarningCoins()
    {
        _EarnPercent = Singleton<EquipmentManager>.InstanceAwake().GetPercents(EquipmentEnums.AbilityId.IncreaseEarnCoins);
        if (_Rooms != null)
        {
            UpdateTextIncome();
        }
    }

    public double GetPerSec()
    {
        CalculateIncome();
        return _PerSec;
    }

    public int GetPerUnit()
    {
        CalculateIncome();
        return _PerUnit;
    }

    public double GetLuckyCatPerIncome()
    {
        CalculateIncome();
        return _LuckyPerSec;
    }

    public int GetLuckyCatPerIncomeUnit()
    {
        CalculateIncome();
        return _LuckyPerUnit;
    }

    /// <summary>
    /// A panel over the board (the fish feed) stops the coin and income texts until it closes.
    /// </summary>
    public void SetPauseUI(bool isPause)
    {
        _IsPauseUI = isPause;
    }

    /// <summary>
    /// Test button: one hour of the current income at once.
    /// </summary>
    public void AddTestPro()
    {
        double value = GetPerSec() * 3600d;
        int unit = _PerUnit;
        Helper.FixUnit(ref value, ref unit);
        Helper.AddValue(ref PlayerData.Coins, ref PlayerData.CoinUnit, value, unit);
        PlayerData.SaveCoins();
        this.PostActionEvent(ActionID.RefreshUICoins);
    }
}
