/*
 * Holds one quest's configuration as a ScriptableObject asset and reads its live progress.
 * LoadTimes maps the TaskType to the PlayerData counter that tracks it, and a type with no mapping
 * reports 0.
 */
using UnityEngine;

public class QuestItem : ScriptableObject
{
    public string ID;
    public int Quests_Type;
    public string Description;
    public int Target;
    public TaskRewardTypeEnums.TaskType Type;
    public TaskRewardTypeEnums.RewardType Reward_Type;
    public int Reward_Value;

    public TaskRewardTypeEnums.TaskType GetTaskId()
    {
        return Type;
    }

    /// <summary>
    /// NodeTaskItem compares this with Target to decide whether the quest is complete.
    /// </summary>
    public int LoadTimes()
    {
        TaskRewardTypeEnums.TaskType taskType = GetTaskId();
        if (taskType == TaskRewardTypeEnums.TaskType.MergeTimes)
            return PlayerData._MergeTimes;
        if (taskType == TaskRewardTypeEnums.TaskType.ClickTimerTimes)
            return PlayerData._ClickTimerTimes;
        if (taskType == TaskRewardTypeEnums.TaskType.BuyCatTimes)
            return PlayerData._BuyCatsTimes;
        if (taskType == TaskRewardTypeEnums.TaskType.FreeFishTimes)
            return PlayerData._SeeAdTimes;
        if (taskType == TaskRewardTypeEnums.TaskType.UseTimesFeed)
            return PlayerData._UseFeedTimes;
        if (taskType == TaskRewardTypeEnums.TaskType.SpinLuckyWheel)
            return PlayerData._SpinWheelLuckyTimes;
        if (taskType == TaskRewardTypeEnums.TaskType.MergeCatLevel)
            return PlayerData.LastLevelUnlocked;
        if (taskType == TaskRewardTypeEnums.TaskType.LoginTime)
            return (int)PlayerData.LoadFirstLaunchTime() / 3600 / 24 + 1;
        if (taskType == TaskRewardTypeEnums.TaskType.ClickCatTimes)
            return PlayerData._ClickOnCat;
        if (taskType == TaskRewardTypeEnums.TaskType.MergeTimesAchi)
            return PlayerData._AchivementMergeCat;
        return 0;
    }
}
