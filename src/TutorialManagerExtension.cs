/*
 * Lets any MonoBehaviour reach TutorialManager through extension calls; InstanceAwake finds the
 * manager even before its Awake has run, and gives null when the scene has none.
 */
using UnityEngine;

public static class TutorialManagerExtension
{
    public static bool IsTutorialCompleted(this MonoBehaviour mono, TutorialEnums.TutorialId id)
    {
        return Singleton<TutorialManager>.InstanceAwake().IsTutorialCompleted(id);
    }

    public static void ExecuteTutorial(this MonoBehaviour mono, TutorialEnums.TutorialId id)
    {
        Singleton<TutorialManager>.InstanceAwake().ExecuteTutorial(id);
    }

    public static void PostCompletedTutorial(this MonoBehaviour mono, TutorialEnums.TutorialId id)
    {
        Singleton<TutorialManager>.InstanceAwake().PostCompletedTutorial(id);
    }
}
