using UnityEngine;

public class TutorialManager : Singleton<TutorialManager>
{
    // The guided first steps, in the order they run once HowToPlayGame is executed: buy a cat,
    // open its box, merge, tap a cat for mood, drop a box from the timer.
    private static readonly TutorialEnums.TutorialId[] _MainSteps =
    {
        TutorialEnums.TutorialId.HowToTouchBox,
        TutorialEnums.TutorialId.HowToClickBox,
        TutorialEnums.TutorialId.HowToMerge,
        TutorialEnums.TutorialId.HowToClickAddMood,
        TutorialEnums.TutorialId.HowToReduceDropTime
    };

    private TutorialEnums.TutorialId _TutorialId = TutorialEnums.TutorialId.NoTuTorial;

    private bool _IsCanBuyCat;

    public bool IsTutorialCompleted(TutorialEnums.TutorialId id)
    {
        return PlayerData.IsTutorialCompleted(id);
    }

    public bool GetCurTutorialState(TutorialEnums.TutorialId id)
    {
        return _TutorialId == id;
    }

    public TutorialEnums.TutorialId GetTutorialId()
    {
        return _TutorialId;
    }

    public bool GetIsCanBuyCat()
    {
        return _IsCanBuyCat;
    }

    public void SetIsCanBuyCat(bool state)
    {
        _IsCanBuyCat = state;
    }

    /// <summary>
    /// One tutorial runs at a time; a trigger that comes while another runs is dropped, and its
    /// caller triggers it again later. HowToPlayGame runs the main steps; OfflineNotice is a
    /// notice, done once shown.
    /// </summary>
    public void ExecuteTutorial(TutorialEnums.TutorialId id)
    {
        if (IsTutorialCompleted(id) || _TutorialId != TutorialEnums.TutorialId.NoTuTorial)
        {
            return;
        }
        if (id == TutorialEnums.TutorialId.HowToPlayGame)
        {
            NextMainStep();
        }
        else if (id == TutorialEnums.TutorialId.OfflineNotice)
        {
            PlayerData.SaveTutorial(id, true);
        }
        else
        {
            SetTutorial(id);
        }
    }

    /// <summary>
    /// Saves the tutorial as completed; if it is the running one, the next main step starts, or
    /// none runs.
    /// </summary>
    public void PostCompletedTutorial(TutorialEnums.TutorialId id)
    {
        PlayerData.SaveTutorial(id, true);
        if (_TutorialId != id)
        {
            return;
        }
        if (System.Array.IndexOf(_MainSteps, id) >= 0)
        {
            NextMainStep();
        }
        else
        {
            SetTutorial(TutorialEnums.TutorialId.NoTuTorial);
        }
    }

    private void NextMainStep()
    {
        foreach (TutorialEnums.TutorialId step in _MainSteps)
        {
            if (!IsTutorialCompleted(step))
            {
                SetTutorial(step);
                return;
            }
        }
        PlayerData.SaveTutorial(TutorialEnums.TutorialId.HowToPlayGame, true);
        SetTutorial(TutorialEnums.TutorialId.NoTuTorial);
    }

    private void SetTutorial(TutorialEnums.TutorialId id)
    {
        _TutorialId = id;
        // The buy step allows one purchase; BuyCat clears it.
        _IsCanBuyCat = id == TutorialEnums.TutorialId.HowToTouchBox;
        Debug.Log("Tutorial: " + id);
    }
}
