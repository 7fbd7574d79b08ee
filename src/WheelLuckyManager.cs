/*
 * Spin draws a segment, records the turn, then turns the wheel with DOTween and pays coins only in
 * the tween's completion callback; _IsSpinning blocks another spin and closing until then.
 * EnableHud resets the used turns when the saved spin date differs from today's.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static ActionEnums;
using Random = UnityEngine.Random;

/// <summary>
/// The lucky wheel the bonus icon opens: a few free spins a day, each segment worth some seconds
/// of the board's income (without the fish buff). Spins count for the SpinLuckyWheel quest.
/// </summary>
public class WheelLuckyManager : Singleton<WheelLuckyManager>, IDialog
{
    [Header("UI")]
    [SerializeField]
    private Transform _TransformWheelLucky;
    [SerializeField]
    private Transform _TransformWheel;
    [SerializeField]
    private Text _TextReward;
    [SerializeField]
    private Text _TextTurns;
    [SerializeField]
    private Button _ButtonSpin;

    [Header("Config")]
    [SerializeField]
    private int[] _RewardSeconds = { 60, 300, 600, 1800, 3600, 7200 };
    [SerializeField]
    private int _MaxTurnSpin = 3;
    [SerializeField]
    private float _SpinTime = 3f;

    private bool _IsSpinning;

    public void EnableWheelLuckyManager()
    {
        Singleton<ApplicationManager>.Instance.SetDialog(this);
        EnableHud();
    }

    public void EnableHud()
    {
        // The free spins come back with a new day.
        if (DateTime.Parse(PlayerData._LastTimeSpinLucky).Date != Helper.GetUtcTime().Date)
        {
            // Both dates come from Helper.GetUtcTime, the clock Spin saves with.
            PlayerData._LastNumberTurnSpin = 0;
            PlayerData.SaveNumberTurnSpin();
        }
        _TransformWheelLucky.gameObject.SetActive(true);
        _TextReward.text = string.Empty;
        Singleton<GameManager>.Instance.DisableTouch();
        RefreshTurns();
    }

    public void DisableHud()
    {
        // Refused until the tween callback has paid and cleared the flag.
        if (_IsSpinning)
        {
            return;
        }
        _TransformWheelLucky.gameObject.SetActive(false);
        Singleton<ApplicationManager>.Instance.UnSetDialog(this);
        Singleton<GameManager>.Instance.EnableTouch();
        Singleton<BonusManager>.Instance.ChangeIsEnable();
    }

    private void RefreshTurns()
    {
        // Turns left over the daily maximum: one used of 3 reads 2/3.
        _TextTurns.text = (_MaxTurnSpin - PlayerData._LastNumberTurnSpin) + "/" + _MaxTurnSpin;
        _ButtonSpin.interactable = !_IsSpinning && PlayerData._LastNumberTurnSpin < _MaxTurnSpin;
    }

    public void Spin()
    {
        if (_IsSpinning || PlayerData._LastNumberTurnSpin >= _MaxTurnSpin)
        {
            return;
        }
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        // Int Random.Range excludes the max, so every index is valid.
        int index = Random.Range(0, _RewardSeconds.Length);
        // Computed now from the current income and held by the callback: income 5 at segment 3
        // (1800 s) gives 9000 before Helper.FixUnit.
        double value = Singleton<EarningManager>.Instance.GetLuckyCatPerIncome() * _RewardSeconds[index];
        int unit = Singleton<EarningManager>.Instance.GetLuckyCatPerIncomeUnit();
        Helper.FixUnit(ref value, ref unit);

        _IsSpinning = true;
        // Saved before the wheel turns, so the turn is spent when Spin starts, not when coins
        // arrive.
        PlayerData._LastNumberTurnSpin++;
        PlayerData.SaveNumberTurnSpin();
        PlayerData._LastTimeSpinLucky = Helper.GetUtcTimeString();
        PlayerData.SaveLastTimeSpinLucky();
        PlayerData._SpinWheelLuckyTimes++;
        PlayerData.SaveSpinWheelLucky();
        Singleton<TaskManager>.Instance.RefreshTaskState();
        RefreshTurns();

        // Five full turns, then the chosen segment stops at the top.
        float angle = 360f * 5 + 360f / _RewardSeconds.Length * index;
        // With six segments and index 2: 1800 + 120 = 1920 degrees, applied as -1920;
        // FastBeyond360 keeps the full turns.
        _TransformWheel.DORotate(new Vector3(0, 0, -angle), _SpinTime, RotateMode.FastBeyond360).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            // Cleared before RefreshTurns so the button can enable again.
            _IsSpinning = false;
            Helper.AddValue(ref PlayerData.Coins, ref PlayerData.CoinUnit, value, unit);
            PlayerData.SaveCoins();
            this.PostActionEvent(ActionID.RefreshUICoins);
            _TextReward.text = Singleton<ApplicationManager>.Instance.AppendDoubleFromUnit(value, unit);
            SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.Congratulation);
            RefreshTurns();
        });
    }
}
