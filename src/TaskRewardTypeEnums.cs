/*
 * Enums for quests: a task's progress state, what it counts, and what it pays.
 */
namespace TaskRewardTypeEnums
{
    // Saved as numbers.
    public enum TaskState
    {
        /// <summary>
        /// Reordering or inserting values changes what saved numbers read back as.
        /// </summary>
        UnComplete = 0,
        WaitReceive,
        Claimed,
    }

    public enum TaskType
    {
        MergeTimes,
        ClickTimerTimes,
        BuyCatTimes,
        FreeFishTimes,
        UseTimesFeed,
        SpinLuckyWheel,
        MergeCatLevel,
        LoginTime,
        ClickCatTimes,
        MergeTimesAchi,
    }

    public enum RewardType
    {
        Coin,
        Fish,
        Accessory,
    }
}
