using System;

public static class TutorialEnums
{
    // Saved by number in PlayerData's tutorial list: values run 0..N-1.
    public enum TutorialId
    {
        NoTuTorial = 0,
        HowToPlayGame,
        HowToClickBox,
        HowToTouchBox,
        HowToMerge,
        HowToClickAddMood,
        HowToUseFish,
        HowToReduceDropTime,
        HowToEntryAccessory,
        HowToChangeScence,
        OfflineNotice,
    }

    public static int GetSizeTutorial()
    {
        return Enum.GetValues(typeof(TutorialId)).Length;
    }
}
