using UnityEngine;
using Xunit;
using static TutorialEnums;

public class TutorialTests
{
    [Fact]
    public void CompletedStepSurvivesAReloadAndTheGuideResumesAfterIt()
    {
        Fresh.Start();
        PlayerData.Load();
        Engine.LoadScene(() => new GameObject("tutorial").AddComponent<TutorialManager>());
        TutorialManager.Instance.ExecuteTutorial(TutorialId.HowToPlayGame);
        Assert.Equal(TutorialId.HowToTouchBox, TutorialManager.Instance.GetTutorialId());
        TutorialManager.Instance.PostCompletedTutorial(TutorialId.HowToTouchBox);
        Engine.Quit();

        Engine.Reset();
        PlayerData.Load();
        Engine.LoadScene(() => new GameObject("tutorial").AddComponent<TutorialManager>());
        Assert.Empty(Engine.Errors);
        TutorialManager tutorial = TutorialManager.Instance;
        Assert.True(tutorial.IsTutorialCompleted(TutorialId.HowToTouchBox));
        Assert.False(tutorial.IsTutorialCompleted(TutorialId.HowToClickBox));
        tutorial.ExecuteTutorial(TutorialId.HowToPlayGame);
        Assert.Equal(TutorialId.HowToClickBox, tutorial.GetTutorialId());
    }
}
