/*
 * Sells a lump of coin earnings for fish. InitProfit computes the payout as lucky-cat income times
 * _TimeProfit times 3600, normalizes it with Helper.FixUnit and displays it. GetProfit spends
 * _FishConsume fish and credits that stored payout once the coin effect ends. UpdateData changes
 * cost and hours but not the payout, so InitProfit must run afterwards for them to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyCatComponent : MonoBehaviour
{
    [SerializeField]
    private Button _BtnUseFishBg;
    [SerializeField]
    private Text _TextProfit;

    [SerializeField]
    private Text _TextNotice;
    [SerializeField]
    private Text _TextNoticeContent;
    [SerializeField]
    private Text _TextFishConsume;
    [SerializeField]
    private Image _Mask;

    [SerializeField]
    private int _FishConsume;
    [SerializeField]
    private int _TimeProfit;
    /// <summary>
    /// Payout cached by InitProfit with its unit: income 2 with _TimeProfit 4 gives 2 × 4 × 3600 =
    /// 28800 before FixUnit adjusts value and unit.
    /// </summary>
    double value;
    int unit;

    void Start()
    {
        UpdateFishEnable();
        InitProfit();
    }

    public void InitProfit()
    {
        if (PlayerData.BuffTime > 0)
        {
            value = Singleton<EarningManager>.InstanceAwake().GetLuckyCatPerIncome() * _TimeProfit * 3600d;
        }
        else
        {
            value = Singleton<EarningManager>.InstanceAwake().GetLuckyCatPerIncome() * _TimeProfit * 3600d;
        }

        unit = Singleton<EarningManager>.InstanceAwake().GetLuckyCatPerIncomeUnit();
        Helper.FixUnit(ref value, ref unit);
        _TextProfit.text = Singleton<ApplicationManager>.InstanceAwake().AppendDoubleFromUnit(value, unit);
    }
    public void UpdateFishEnable()
    {
        // The mask covers the button while fewer than _FishConsume fish are held.
        _Mask.gameObject.SetActive(PlayerData.FishBuff < _FishConsume);
    }

    public void GetProfit()
    {
        if (PlayerData.FishBuff < _FishConsume)
        {
            Singleton<UIGameManager>.Instance.NeedFish(false);
            return;
        }
        if (Singleton<GameActionManager>.Instance != null && Singleton<UIGameManager>.Instance != null)
        {
            // Fish are taken at once, but coins are added only in the effect's completion
            // callback. If either singleton is missing, nothing is taken or credited, yet the
            // mask, sound and statistic below still run.
            PlayerData.FishBuff -= _FishConsume;
            Singleton<GameActionManager>.Instance.InstanceFxCoins(Vector3.zero, Singleton<UIGameManager>.Instance.GetPositionHubCoins(), 10, () =>
            {
                Helper.AddValue(ref PlayerData.Coins, ref PlayerData.CoinUnit, value, unit);
                PlayerData.SaveCoins();
                ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshUICoins, null);
                ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshFishCount, null);
                UnityCallAndroid.instance.Buy("LuckyCat", 1, _FishConsume);

            });
        }
        UpdateFishEnable();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        Singleton<FishConsumeManager>.Instance.UpdateEnableState();
        UnityCallAndroid.instance.StatisticsAccumulateEvent("LuckyCat_Event", new string[2] { "FishNeed", string.Concat(_FishConsume, string.Empty) });
    }

    public void UpdateData(int fish, int TimeProfit)
    {
        _TextFishConsume.text = "x" + fish;
        _TextNotice.text = TimeProfit + " hour earnings";
        _TextNoticeContent.text = "Get " + TimeProfit + " hours earnings now!";
        _FishConsume = fish;
        _TimeProfit = TimeProfit;
    }
}
