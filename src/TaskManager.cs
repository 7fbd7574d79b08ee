/*
 * Builds and runs the task dialog, which has a daily list and an achievement list of NodeTaskItem
 * rows created from _QuestDatas. InitData instantiates a row for each quest not yet claimed, then
 * Start runs the daily reset check, which repeats on resume. Once 24 hours have passed since the
 * stored reset time, that check recreates claimed daily rows, resets them and refreshes.
 * RefreshData recounts rows still in progress and rows waiting for a claim, sorts both lists and
 * updates the task button's badges and wobble. Rows call back into Received, RemoveTaskClaim,
 * DisableHud and PlayAccessoryFx.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class TaskManager : Singleton<TaskManager>, IDialog
{
    public NodeTaskItem profabs;
    public Transform _TransformTaskDailyContent;
    public Transform _TranformTask;
    public Transform _TransClaimed;
    public Transform _TransRemained;
    public Transform _TransEmptyNotice;
    public QuestData _QuestDatas;
    /// <summary>
    /// Rows currently shown; claimed rows are removed from these lists and deactivated rather than
    /// destroyed.
    /// </summary>
    private List<NodeTaskItem> _QusetDailyDatas;
    private List<NodeTaskItem> _QusetAchieveMent;

    //Toggle
    public Transform _ContentDaily;
    public Transform _ContentAchi;
    public Transform _DailyHub;
    public Transform _AchiHub;
    public Transform _TransTaskButton;
    public Text _TextRemainTask;

    public GameObject _DailyEnable;
    public GameObject _DailyDisable;
    public GameObject _AchiEnable;
    public GameObject _AchiDisable;

    private bool DailyEnable;

    /// <summary>
    /// Daily rows still in progress; achievement rows are not counted here.
    /// </summary>
    private int _taskRemain = 0;
    /// <summary>
    /// Rows in WaitReceive across both lists; this count drives the claimed badge and the wobble.
    /// </summary>
    private int _taskWaitClaim = 0;
    public AccessoryGroupData _GroupData;
    private Sequence _WobbleSequence;
    private float time;

    public Transform _FxAccessory;
    public Transform _CanvasAccessoryHub;

    /// <summary>
    /// InitData must run first because ResetAllData looks up and resets rows in _QusetDailyDatas.
    /// </summary>
    public void Start()
    {
        InitData();
        ResetAllData();
    }

    public void EnableHud()
    {
        if (!_TranformTask.gameObject.activeSelf)
        {
            _TranformTask.gameObject.SetActive(true);
        }

        // Blocks game touches while the dialog is open; DisableHud restores them.
        GameManager.Instance.DisableTouch();
        ApplicationManager.Instance.SetDialog(this);

        // Opening always lands on the daily tab, scrolled to the top.
        DailyEnable = true;

        UpdateTabsState();
        RefreshData();
        _DailyHub.GetComponent<ScrollRect>().content.localPosition = Vector3.zero;
        _AchiHub.GetComponent<ScrollRect>().content.localPosition = Vector3.zero;

        AdsManager.ExcuteBannerAds(this, () =>
        {
            UnityCallAndroid.instance.ShowBanner();
        });
    }

    public void DisableHud()
    {
        if (_TranformTask.gameObject.activeSelf)
        {
            _TranformTask.gameObject.SetActive(false);
        }

        GameManager.Instance.EnableTouch();
        ApplicationManager.Instance.UnSetDialog(this);
        UnityCallAndroid.instance.CloseBanner();
        AdsManager.ExcuteShowBottomFunction(this);
    }

    public void RefreshData()
    {
        _taskRemain = 0;
        _taskWaitClaim = 0;

        // Each daily row's state is refreshed before counting; LoadIsUnComplete refreshes it again
        // and reports whether it is still in progress.
        for (int i = 0; i < _QusetDailyDatas.Count; i++)
        {
            _QusetDailyDatas[i].UpdateProgress();

            if (_QusetDailyDatas[i].LoadIsUnComplete())
            {
                _taskRemain++;
            }

            if (_QusetDailyDatas[i].GetStateId() == TaskRewardTypeEnums.TaskState.WaitReceive)
            {
                _taskWaitClaim++;
            }
        }

        for (int i = 0; i < _QusetAchieveMent.Count; i++)
        {
            _QusetAchieveMent[i].UpdateProgress();

            if (_QusetAchieveMent[i].GetStateId() == TaskRewardTypeEnums.TaskState.WaitReceive)
            {
                _taskWaitClaim++;
            }
        }

        // Sorting after the loops uses the states just refreshed.
        SortData();
        RefreshTaskRemain();
    }

    public void InitData()
    {
        _taskRemain = 0;
        _taskWaitClaim = 0;
        _QusetDailyDatas = new List<NodeTaskItem>();
        _QusetAchieveMent = new List<NodeTaskItem>();
        // Only quests of type 0 (daily) or 1 (achievement) that are not saved as Claimed get a
        // row; other types are skipped.
        for (int i = 0; i < _QuestDatas.propertyItems.Count; i++)
        {
            var data = _QuestDatas.propertyItems[i];
            if (data.Quests_Type == 0)
            {
                dailytaskTotal++;
            }
            if (data.Quests_Type == 0 && PlayerData.LoadTaskState(data.ID) != TaskRewardTypeEnums.TaskState.Claimed)
            {
                GameObject taskItem = Instantiate(profabs.gameObject, _ContentDaily);

                NodeTaskItem script = taskItem.GetComponent<NodeTaskItem>();
                // The icon path has to be set before SetData, whose InitIcon loads it.
                if (data.Reward_Type == TaskRewardTypeEnums.RewardType.Accessory)
                {
                    script.SetImagePath(FindIcon(data.Reward_Value.ToString()));
                }

                script.SetData(data);
                if (script.LoadIsUnComplete())
                {
                    _taskRemain++;
                }

                if (script.GetStateId() == TaskRewardTypeEnums.TaskState.WaitReceive)
                {
                    _taskWaitClaim++;
                }

                _QusetDailyDatas.Add(script);
            }
            else if (data.Quests_Type == 1 && PlayerData.LoadTaskState(data.ID) != TaskRewardTypeEnums.TaskState.Claimed)
            {
                GameObject _Task = Instantiate(profabs.gameObject, _ContentAchi);
                NodeTaskItem _Script = _Task.GetComponent<NodeTaskItem>();
                if (data.Reward_Type == TaskRewardTypeEnums.RewardType.Accessory)
                {
                    _Script.SetImagePath(FindIcon(data.Reward_Value.ToString()));
                }

                _Script.SetData(data);

                if (_Script.GetStateId() == TaskRewardTypeEnums.TaskState.WaitReceive)
                {
                    _taskWaitClaim++;
                }

                _QusetAchieveMent.Add(_Script);
            }
        }
        RefreshTaskRemain();
        SortData();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // On resume the 24-hour reset check runs again, so a session left in the background still
        // rolls over.
        if (pauseStatus == false)
            ResetAllData();
    }

    /// <summary>
    /// Resets daily quests once 24 hours have passed since the stored reset time, measured from
    /// that time rather than a fixed clock hour. Example: a stored time of 09:00 and a current time
    /// of 08:59 the next day give 23.98 hours, so nothing happens; at 09:00 or later the reset runs
    /// and the current time becomes the new stored time.
    /// </summary>
    private void ResetAllData()
    {
        DateTime lastLogin = DateTime.Parse(PlayerData.LoadLastTimeTask());
        DateTime currentTime = Helper.GetUtcTime();

        double hoursSinceReset = (currentTime - lastLogin).TotalHours;

        if (hoursSinceReset >= 24f)
        {
            // Saving the new time first keeps a second check in the same window from resetting
            // again.
            PlayerData._LastTimeDailyTask = Helper.GetUtcTimeString();
            PlayerData.SaveLastTimeTask();

            for (int i = 0; i < _QuestDatas.propertyItems.Count; i++)
            {
                var data = _QuestDatas.propertyItems[i];
                if (data.Quests_Type == 0)
                {
                    // Claimed daily rows were removed from the list, so a new row is created only
                    // for IDs missing from it; rows still present are reused, which avoids
                    // duplicates.
                    var result = _QusetDailyDatas.Find(item => item.GetId() == data.ID);
                    if (result == null)
                    {
                        GameObject taskItem = Instantiate(profabs.gameObject, _ContentDaily);

                        NodeTaskItem script = taskItem.GetComponent<NodeTaskItem>();
                        if (data.Reward_Type == TaskRewardTypeEnums.RewardType.Accessory)
                        {
                            script.SetImagePath(FindIcon(data.Reward_Value.ToString()));
                        }
                        script.SetData(data);
                        _QusetDailyDatas.Add(script);
                    }
                }
            }

            for (int i = 0; i < _QusetDailyDatas.Count; i++)
            {
                // ResetState clears the counters, so RefreshData below brings every daily row
                // back as "Go" and recounts the remaining and claimable rows.
                _QusetDailyDatas[i].ResetState();
            }

            RefreshData();

            VipManager.Instance.ResetVipClaim();
        }
    }

    /// <summary>
    /// Linear search over the group's accessories; if several share the ID the last one wins, and
    /// no match yields an empty string.
    /// </summary>
    public string FindIcon(string Id)
    {
        string iconPath = string.Empty;
        ItemAccessoryData[] itemAccessoryData = _GroupData.LoadItemAccessory();

        for (int i = 0; i < itemAccessoryData.Length; i++)
        {
            if (itemAccessoryData[i].ID == Id)
            {
                iconPath = itemAccessoryData[i].image;
            }
        }

        return iconPath;
    }

    public void BtnChangeTab(bool change)
    {
        // Pressing the tab already shown does nothing, not even the tap sound.
        if (DailyEnable == change) return;
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        DailyEnable = change;
        UpdateTabsState();
    }

    /// <summary>
    /// The height is the number of rows times the prefab height, plus 30 between rows: 3 rows of
    /// 200 give 600 + 60 = 660, and no rows give 0.
    /// </summary>
    private void UpdateSize()
    {
        Vector2 sizeDelta = _TransformTaskDailyContent.GetComponent<RectTransform>().sizeDelta;
        if (_QusetDailyDatas.Count != 0)
        {
            sizeDelta = new Vector2(sizeDelta.x,
                profabs.GetComponent<RectTransform>().sizeDelta.y * _QusetDailyDatas.Count +
                (_QusetDailyDatas.Count - 1) * 30);
        }
        else
        {
            sizeDelta = new Vector2(sizeDelta.x, 0);
        }

        _TransformTaskDailyContent.GetComponent<RectTransform>().sizeDelta = sizeDelta;
    }

    private void UpdateTabsState()
    {
        if (DailyEnable)
        {
            _DailyEnable.SetActive(true);
            _DailyDisable.SetActive(false);
            _AchiDisable.SetActive(true);
            _AchiEnable.SetActive(false);
            _DailyHub.gameObject.SetActive(true);
            _AchiHub.gameObject.SetActive(false);
            // The empty notice applies only to the daily tab and is hidden on the achievement tab.
            IsEmpty();
        }
        else
        {
            _DailyEnable.SetActive(false);
            _DailyDisable.SetActive(true);
            _AchiDisable.SetActive(false);
            _AchiEnable.SetActive(true);
            _DailyHub.gameObject.SetActive(false);
            _AchiHub.gameObject.SetActive(true);
            _TransEmptyNotice.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Daily rows sort by the TaskState enum's order, then reward type, then ID, while achievements
    /// skip the reward-type key. Setting each row's sibling index to its list position makes the
    /// layout follow the sort.
    /// </summary>
    public void SortData()
    {
        _QusetDailyDatas.Sort((s1, s2) =>
        {
            if (s1.GetStateId().CompareTo(s2.GetStateId()) != 0)
                return s1.GetStateId().CompareTo(s2.GetStateId());
            if (s1.GetRewardType().CompareTo(s2.GetRewardType()) != 0)
                return s1.GetRewardType().CompareTo(s2.GetRewardType());
            return s1.GetId().CompareTo(s2.GetId());
        });
        for (int i = 0; i < _QusetDailyDatas.Count; i++)
        {
            _QusetDailyDatas[i].transform.SetSiblingIndex(i);
        }

        _QusetAchieveMent.Sort((s1, s2) =>
        {
            if (s1.GetStateId().CompareTo(s2.GetStateId()) != 0)
                return s1.GetStateId().CompareTo(s2.GetStateId());
            return s1.GetId().CompareTo(s2.GetId());
        });

        for (int i = 0; i < _QusetAchieveMent.Count; i++)
        {
            _QusetAchieveMent[i].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// Rows call this as they become claimable; loadAnim returns early while the wobble is already
    /// playing, so repeated calls don't stack.
    /// </summary>
    public void Received()
    {
        if (!_TransClaimed.gameObject.activeSelf)
        {
            _TransClaimed.gameObject.SetActive(true);
        }
        loadAnim();
    }

    public void RefreshTaskState()
    {
        RefreshData();
    }

    /// <summary>
    /// Each badge hides at zero, and the wobble runs only while something is waiting to be claimed.
    /// </summary>
    public void RefreshTaskRemain()
    {
        _TextRemainTask.text = _taskRemain + string.Empty;
        _TransRemained.gameObject.SetActive(_taskRemain != 0);
        
        _TransClaimed.gameObject.SetActive(_taskWaitClaim != 0);

        if (_taskWaitClaim == 0)
        {
            StopAnim();
        }
        else
        {
            loadAnim();
        }
    }

    /// <summary>
    /// The row is looked up by ID in the list chosen by its quest type (0 daily, otherwise
    /// achievement), removed and hidden, then counts, sorting and the empty notice are refreshed.
    /// </summary>
    public void RemoveTaskClaim(NodeTaskItem node)
    {
        if(node.GetTask() == 0)
        {
            NodeTaskItem claimedRow = _QusetDailyDatas.Find(nodetitem => nodetitem.GetId() == node.GetId());
            _QusetDailyDatas.Remove(claimedRow);
            claimedRow.transform.gameObject.SetActive(false);
        }
        else
        {
            NodeTaskItem claimedRow = _QusetAchieveMent.Find(nodetitem => nodetitem.GetId() == node.GetId());
            _QusetAchieveMent.Remove(claimedRow);
            claimedRow.transform.gameObject.SetActive(false);
        }

        RefreshData();
        UpdateTabsState();
    }

    public void IsEmpty()
    {
        _TransEmptyNotice.gameObject.SetActive( _QusetDailyDatas.Count == 0 );
    }
    /// <summary>
    /// One cycle rotates the button to -5, 5, -5 and back to 0 degrees, 0.3 s per step for 1.2 s in
    /// all, with InCubic applied to the whole sequence; SetLoops(-1) repeats it until StopAnim.
    /// </summary>
    public void loadAnim()
    {
        if (_WobbleSequence != null)
        {
            if (_WobbleSequence.IsPlaying())
            {
                return;
            }
        }

        time = .3f;
        _WobbleSequence = DOTween.Sequence();
        _WobbleSequence.Insert(0, _TransTaskButton.DORotate(new Vector3(0, 0, -5), time));
        _WobbleSequence.Insert(time, _TransTaskButton.DORotate(new Vector3(0, 0, 5), time));
        _WobbleSequence.Insert(time * 2, _TransTaskButton.DORotate(new Vector3(0, 0, -5), time));
        _WobbleSequence.Insert(time * 3, _TransTaskButton.DORotate(new Vector3(0, 0, 0), time));
        _WobbleSequence.SetEase(Ease.InCubic);
        _WobbleSequence.SetLoops(-1);
        _WobbleSequence.Play();
    }

    public void StopAnim()
    {
        if (_WobbleSequence != null)
        {
            // Killing without completing leaves the button at whatever angle it has reached.
            _WobbleSequence.Kill(false);
        }
    }

    /// <summary>
    /// Clones the accessory effect under its canvas, using the reward's icon loaded from Resources.
    /// </summary>
    public void PlayAccessoryFx(string IconPath)
    {
        GameObject _AccessFx = Instantiate(_FxAccessory.gameObject, _CanvasAccessoryHub);
        _AccessFx.GetComponent<Image>().sprite = Resources.Load<Sprite>(IconPath);
        _AccessFx.gameObject.SetActive(true);
    }

    /// <summary>
    /// Public entry to the same 24-hour check that runs on start and on resume.
    /// </summary>
    public void ResetInit()
    {
        ResetAllData();
    }

    private int dailytaskTotal;
}
