/*
 * Walks the first-game tutorial step by step and checks that a restart resumes at the step
 * reached. Each step is read from TutorialManager after the action meant to advance it.
 */
using UnityEngine;
using Xunit;
using static Fresh;
using static TutorialEnums;

public class TutorialTests
{
    static TutorialId Step() => TutorialManager.Instance.GetTutorialId();

    [Fact]
    public void TheFirstGameGuidesBuyOpenMergeTapAndDropAndAReloadResumesAtTheStepReached()
    {
        Fresh.Game(Closed);
        Assert.Equal(TutorialId.HowToTouchBox, Step());
        // Buying a cat moves the tutorial from touching the box to clicking it.
        Program.Play("UIGameManager.BuyCat", "2");
        Assert.Equal(TutorialId.HowToClickBox, Step());
        // Tapping the box leads to the merge step.
        Program.Play("tap", "-1.7,-0.9", "2");
        Assert.Equal(TutorialId.HowToMerge, Step());
        // The restart keeps the merge step.
        Restart(Closed);
        Assert.Equal(TutorialId.HowToMerge, Step());
        Program.Play("drag", "-1.7,-0.9", "1.3,1.4", "1");
        Assert.Equal(TutorialId.HowToClickAddMood, Step());
        // After the unlock panel is closed, a tap on the first node leads to the drop-time step.
        Program.Play("UnlockManager.DisableHud", "tap", At(All<NodeComponent>()[0]), "1");
        Assert.Equal(TutorialId.HowToReduceDropTime, Step());
        // Eleven GetReward calls finish the whole tutorial.
        for (int i = 0; i < 11; i++) Program.Play("UIGameManager.GetReward");
        Assert.Equal(TutorialId.NoTuTorial, Step());
        Assert.True(TutorialManager.Instance.IsTutorialCompleted(TutorialId.HowToPlayGame));
        // A level-1 box was dropped onto room 0.
        Assert.Contains("box 1 room 0 slot", string.Join(" ", Nodes()));
        Assert.Empty(Engine.Errors);
    }
}
