using UnityEngine;
using UnityEngine.UI;
using static ActionEnums;

/// <summary>
/// VIP grades from the money paid: grade g (1-based, vipDatas[g-1]) is reached once
/// PlayerData._MoneyPay (cents) is at least its VIP_Point. The screen shows the grade, what it
/// gives, and the day's gift (VIP_Gift fish), claimed once a day per grade.
/// </summary>
public class VipManager : Singleton<VipManager>, IDialog
{
    [Header("Data")]
    [SerializeField]
    private VipData _VipData;

    [Header("UI")]
    [SerializeField]
    private Transform _TransformVip;
    [SerializeField]
    private Text _TextVipGrade;
    [SerializeField]
    private Text _TextDescription;
    [SerializeField]
    private Text _TextGift;
    [SerializeField]
    private Button _ButtonClaim;

    private int _CurrentVipGrade;

    protected override void Awake()
    {
        base.Awake();
        _CurrentVipGrade = LoadCurrentVipGrade();
    }

    public int LoadCurrentVipGrade()
    {
        float moneyPay = PlayerData.LoadMoneyPay();
        int grade = 0;
        for (int i = 0; i < _VipData.vipDatas.Length; i++)
        {
            if (moneyPay >= _VipData.vipDatas[i].VIP_Point)
            {
                grade = i + 1;
            }
        }
        return grade;
    }

    /// <summary>
    /// Videos a day that the grade plays for the player (UnityCallAndroid.RewardVideoShow).
    /// </summary>
    public int LoadVipAdNum()
    {
        int grade = LoadCurrentVipGrade();
        return grade > 0 ? _VipData.vipDatas[grade - 1].AD_Num : 0;
    }

    /// <summary>
    /// After a payment: a new grade brings its auto-merge and accessories at once.
    /// </summary>
    public void UpdateVipGradeState()
    {
        int grade = LoadCurrentVipGrade();
        if (grade != _CurrentVipGrade)
        {
            _CurrentVipGrade = grade;
            Singleton<GameManager>.Instance.LoadVipState();
            Singleton<AccessoryManager>.Instance.LoadVip();
        }
        if (_TransformVip.gameObject.activeSelf)
        {
            Refresh();
        }
    }

    /// <summary>
    /// A new day: every grade's gift can be claimed again.
    /// </summary>
    public void ResetVipClaim()
    {
        for (int i = 1; i <= _VipData.vipDatas.Length; i++)
        {
            PlayerData.SaveVipClaim(i, "false");
        }
        if (_TransformVip.gameObject.activeSelf)
        {
            Refresh();
        }
    }

    public void EnableHud()
    {
        Singleton<ApplicationManager>.Instance.SetDialog(this);
        Singleton<GameManager>.Instance.DisableTouch();
        _TransformVip.gameObject.SetActive(true);
        Refresh();
    }

    public void DisableHud()
    {
        _TransformVip.gameObject.SetActive(false);
        Singleton<ApplicationManager>.Instance.UnSetDialog(this);
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        Singleton<GameManager>.Instance.EnableTouch();
        AdsManager.ExcuteShowBottomFunction(this);
    }

    private void Refresh()
    {
        int grade = LoadCurrentVipGrade();
        // Below VIP1 the screen shows what VIP1 would give.
        VipItem item = _VipData.vipDatas[grade > 0 ? grade - 1 : 0];
        _TextVipGrade.text = "VIP" + grade;
        _TextDescription.text = item.Description + "\n" + item.AdDescription;
        _TextGift.text = "x" + item.VIP_Gift;
        _ButtonClaim.interactable = grade > 0 && PlayerData.LoadVipClaim(grade) == "false";
    }

    public void ClaimGift()
    {
        int grade = LoadCurrentVipGrade();
        if (grade == 0 || PlayerData.LoadVipClaim(grade) != "false")
        {
            return;
        }
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.Fish);
        PlayerData.FishBuff += _VipData.vipDatas[grade - 1].VIP_Gift;
        PlayerData.SaveFishBuff();
        PlayerData.SaveVipClaim(grade, "true");
        this.PostActionEvent(ActionID.RefreshFishCount);
        Refresh();
    }
}
