/*
 * Drives one row of the task dialog for a single QuestItem. SetData fills the text, picks the
 * reward icon and runs UpdateProgress, which compares the quest's counter with its target, reads
 * and saves the row's state through PlayerData, styles the action button and tells TaskManager
 * when a reward becomes claimable. ActionReceive grants the reward only in the WaitReceive state,
 * saves Claimed and asks TaskManager to drop the row. Coin amounts come from InitProfit, which
 * caches one figure in PlayerData until ResetState clears it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NodeTaskItem : MonoBehaviour
{
    public Transform _TransAccessoryFx;

    //Icons
    public Text _TextTaskContent;
    public Text _NumberReward;
    public Text _TaskProgress;
    public Text _TextTaskState;
    public Image _MaskProgress;
    public Image _IconReward;
    public Image _ImgActionBg;
    public Sprite _SpFish;
    public Sprite _SpCoin;
    public Sprite _SpGray;
    public Sprite _SpGreen;
    public Sprite _SpGo;

    public Transform _ActionTrans;
    public Button _ButtonRecive;
    private QuestItem _Data;

    /// <summary>
    /// In-memory copy of the row's state that ActionReceive branches on, so UpdateProgress must
    /// have set it before a press is handled.
    /// </summary>
    private TaskRewardTypeEnums.TaskState _State;
    private string _IconPath;
    /// <summary>
    /// Coin reward shown by InitProfit and later granted by ActionReceive; both read these same
    /// fields, so once InitProfit has run the paid amount matches the displayed one.
    /// </summary>
    private double value;
    private int unit;

    public void SetData(QuestItem data)
    {
        _Data = data;
        _TextTaskContent.text = _Data.Description;
        InitIcon();
        UpdateProgress(true);
    }

    /// <summary>
    /// Must be called before SetData for accessory rewards, because SetData runs InitIcon, which
    /// loads the sprite from this Resources path.
    /// </summary>
    public void SetImagePath(string path)
    {
        _IconPath = path;
    }

    public void InitIcon()
    {
        if (_Data.Reward_Type == TaskRewardTypeEnums.RewardType.Coin)
        {
            _IconReward.sprite = _SpCoin;
        }
        else if (_Data.Reward_Type == TaskRewardTypeEnums.RewardType.Fish)
        {
            _IconReward.sprite = _SpFish;
        }
        else if (_Data.Reward_Type == TaskRewardTypeEnums.RewardType.Accessory)
        {
            _IconReward.sprite = Resources.Load<Sprite>(_IconPath);
        }
    }

    /// <summary>
    /// With skipProfit true, as SetData passes, coin rows leave their amount text untouched; a
    /// later call with the default false fills it through InitProfit.
    /// </summary>
    public void UpdateProgress(bool skipProfit = false)
    {
        var progress = _Data.LoadTimes();
        _ActionTrans.gameObject.SetActive(true);

        // Progress is clamped to the target, so a counter of 7 against a target of 5 shows 5/5 and
        // a full bar.
        if (progress >= _Data.Target)
        {
            progress = _Data.Target;
            // Once the target is met, the state saved under the quest ID decides how the button
            // looks.
            _State = PlayerData.LoadTaskState(_Data.ID);
            if (_State == TaskRewardTypeEnums.TaskState.Claimed)
            {
                _ImgActionBg.sprite = _SpGray;
                _TextTaskState.text = "Claimed";
                _ButtonRecive.interactable = false;
            }
            else if (_State == TaskRewardTypeEnums.TaskState.WaitReceive)
            {
                _ImgActionBg.sprite = _SpGreen;
                _TextTaskState.text = "Claim";
                _ButtonRecive.interactable = true;
                TaskManager.Instance.Received();

            }
            else if (_State == TaskRewardTypeEnums.TaskState.UnComplete)
            {
                _ImgActionBg.sprite = _SpGreen;
                _TextTaskState.text = "Claim";
                _ButtonRecive.interactable = true;
                // The first time the target is seen as met, the row moves to WaitReceive and saves
                // it, so later loads take the branch above.
                _State = TaskRewardTypeEnums.TaskState.WaitReceive;
                PlayerData.SaveTaskState(_Data.ID, _State);
                TaskManager.Instance.Received();
            }
        }
        else
        {
            // Below target the row is forced back to UnComplete and saved, overwriting whatever
            // state was stored.
            _State = TaskRewardTypeEnums.TaskState.UnComplete;
            PlayerData.SaveTaskState(_Data.ID, _State);
            _TextTaskState.text = "Go";
            _ImgActionBg.sprite = _SpGo;
            _ButtonRecive.interactable = true;
        }

        _TaskProgress.text = progress + "/" + _Data.Target;
        _MaskProgress.fillAmount = (float)progress / (float)_Data.Target;
        if (_Data.Reward_Type == TaskRewardTypeEnums.RewardType.Coin)
        {
            if (!skipProfit)
                InitProfit();
        }
        else if (_Data.Reward_Type == TaskRewardTypeEnums.RewardType.Fish)
        {
            _NumberReward.text = "x" + _Data.Reward_Value;
        }
        else
        {
            _NumberReward.text = "x1";
        }
    }

    /// <summary>
    /// Computes the coin reward once and caches it in PlayerData, so every coin row reuses that
    /// cached pair until ResetState zeroes it. Example: a per-second figure of 120 and Reward_Value
    /// 60 give 7200 when BuffTime is 0, or 120 / 3 * 60 = 2400 otherwise. A computed value of 0
    /// looks the same as an empty cache, so it is recomputed on the next call.
    /// </summary>
    public void InitProfit()
    {
        if (PlayerData._DailyPerProfit == 0)
        {
            value = EarningManager.InstanceAwake().GetPerSec() / (PlayerData.BuffTime==0?1:3) * _Data.Reward_Value;
            unit = EarningManager.InstanceAwake().GetPerUnit();
            PlayerData._DailyPerProfit = (float)value;
            PlayerData._DailyPerProfitUnit = unit;
            PlayerData.SaveDailyPerProfit((float)value);
            PlayerData.SaveDailyPerProfitUnit(unit);
        }
        else
        {
            value = PlayerData._DailyPerProfit;
            unit = PlayerData._DailyPerProfitUnit;
        }

        // FixUnit takes both by reference; the text is built from whatever value and unit it
        // leaves.
        Helper.FixUnit(ref value, ref unit);


        _NumberReward.text = "x" + ApplicationManager.InstanceAwake().AppendDoubleFromUnit(value, unit);
    }

    public void ActionReceive()
    {
        // Only a row in WaitReceive grants a reward; the state is set to Claimed first so the
        // later UpdateProgress shows the gray, disabled button.
        if (_State == TaskRewardTypeEnums.TaskState.WaitReceive)
        {
            _State = TaskRewardTypeEnums.TaskState.Claimed;

            if (_Data.Reward_Type == TaskRewardTypeEnums.RewardType.Coin)
            {
                GameActionManager.Instance.InstanceFxCoins(Vector3.zero, UIGameManager.Instance.GetPositionHubCoins(), 10,
                    () =>
                    {
                        // Coins are added only when the coin effect finishes, and the HUD is
                        // refreshed once they are.
                        Helper.AddValue(ref PlayerData.Coins, ref PlayerData.CoinUnit, value, unit);
                        PlayerData.SaveCoins();
                        this.PostActionEvent(ActionEnums.ActionID.RefreshUICoins);
                    });
            }
            else if (_Data.Reward_Type == TaskRewardTypeEnums.RewardType.Fish)
            {
                PlayerData.FishBuff += _Data.Reward_Value;
                PlayerData.SaveFishBuff();
                PlayFishFx();
                this.PostActionEvent(ActionEnums.ActionID.RefreshFishCount);
                UnityCallAndroid.instance.Bonus(_Data.Reward_Value, 3);
            }
            else if (_Data.Reward_Type == TaskRewardTypeEnums.RewardType.Accessory)
            {
                // Reward_Value is passed as the accessory ID, the same value TaskManager used to
                // find the icon path.
                ShopAccessoryManager.Instance.TaskUnlockAcc(_Data.Reward_Value);
                TaskManager.Instance.PlayAccessoryFx(_IconPath);
            }

            PlayerData.SaveTaskState(_Data.ID, _State);
            // Refreshes this row before RemoveTaskClaim hides it and recounts the dialog's badges.
            UpdateProgress();
            TaskManager.Instance.RemoveTaskClaim(this);
        }
        else if (_State == TaskRewardTypeEnums.TaskState.UnComplete)
        {
            // A row still in progress shows Go, and pressing it only closes the task dialog;
            // claimed rows have a non-interactable button.
            TaskManager.Instance.DisableHud();
        }

        // Runs on every press, whatever the state.
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        UnityCallAndroid.instance.StatisticsAccumulateEvent("Quest_Claim_Event", "Quest_Id", _Data.ID + string.Empty);
    }

    /// <summary>
    /// Clears this quest's saved state and also the shared counters and cached coin profit in
    /// PlayerData, so one call affects the progress of every row that reads those counters. Level,
    /// login and achievement-merge counters are left as they are.
    /// </summary>
    public void ResetState()
    {
        _State = TaskRewardTypeEnums.TaskState.UnComplete;
        PlayerData.SaveTaskState(_Data.ID, TaskRewardTypeEnums.TaskState.UnComplete);
        PlayerData._BuyCatsTimes = 0;
        PlayerData._MergeTimes = 0;
        PlayerData._SeeAdTimes = 0;
        PlayerData._SpinWheelLuckyTimes = 0;
        PlayerData._UseFeedTimes = 0;
        PlayerData._ClickTimerTimes = 0;
        PlayerData._ClickOnCat = 0;
        PlayerData.SaveTask();
        PlayerData._DailyPerProfit = 0;
        PlayerData._DailyPerProfitUnit = 0;
        PlayerData.SaveDailyPerProfit(0);
        PlayerData.SaveDailyPerProfitUnit(0);
    }

    /// <summary>
    /// Calls UpdateProgress first, so it can save state and trigger TaskManager.Received as a side
    /// effect.
    /// </summary>
    public bool LoadIsUnComplete()
    {
        UpdateProgress();
        return _State == TaskRewardTypeEnums.TaskState.UnComplete;
    }

    public string GetId()
    {
        return _Data.ID;
    }

    public TaskRewardTypeEnums.TaskState GetStateId()
    {
        return _State;
    }

    /// <summary>
    /// TaskManager treats 0 as a daily quest and any other value as an achievement when removing a
    /// row.
    /// </summary>
    public int GetTask()
    {
        return _Data.Quests_Type;
    }

    public TaskRewardTypeEnums.RewardType GetRewardType()
    {
        return _Data.Reward_Type;
    }

    private void PlayFishFx()
    {
        // The pool may return null, in which case only the sound plays.
        Transform fx = PoolExtension.GetPool(PoolEnums.PoolId.FxFish);
        if (fx != null)
        {
            fx.transform.position = this.transform.position;
            fx.gameObject.SetActive(true);
        }

        this.PlayAudioSound(AudioEnums.SoundId.Fish);
    }

    private void PlayAccessoryFx()
    {
        
    }
}
