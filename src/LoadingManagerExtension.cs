/*
 * Extension overloads let any MonoBehaviour start a scene load, and all of them funnel into the
 * private five-argument ExecuteLoading. Scene IDs are turned into names by
 * SceneEnums.GetSceneString. When a LoadingManager singleton is available, the callbacks and
 * message go to it. Otherwise the scene is loaded directly with SceneManager.LoadScene, and the
 * start and end callbacks run around that call.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System;

public static class LoadingManagerExtension {

    public static LoadingManager ExecuteLoading(this MonoBehaviour mono, SceneEnums.SceneID sceneID) {
        return mono.ExecuteLoading(SceneEnums.GetSceneString(sceneID), null, null);
    }

    public static LoadingManager ExecuteLoading(this MonoBehaviour mono, SceneEnums.SceneID sceneID, Action onEnd) {
        return mono.ExecuteLoading(SceneEnums.GetSceneString(sceneID), null, onEnd);
    }

    /// <summary>
    /// Passes an empty message through the two-string overload.
    /// </summary>
    public static LoadingManager ExecuteLoading(this MonoBehaviour mono, string scene) {
        return mono.ExecuteLoading(scene, string.Empty);
    }

    public static LoadingManager ExecuteLoading(this MonoBehaviour mono, string scene, string message) {
        return mono.ExecuteLoading(scene, null, null, message);
    }

    public static LoadingManager ExecuteLoading(this MonoBehaviour mono, string scene, Action onStart) {
        return mono.ExecuteLoading(scene, onStart, null);
    }

    public static LoadingManager ExecuteLoading(this MonoBehaviour mono, string scene, Action onStart, Action onEnd) {
        return mono.ExecuteLoading(scene, onStart, onEnd, string.Empty);
    }

    /// <summary>
    /// Returns the LoadingManager that ran the load, or null when the direct fallback was used, so
    /// callers must check for null before chaining on the result.
    /// </summary>
    private static LoadingManager ExecuteLoading(this MonoBehaviour mono, string scene, Action onStart, Action onEnd, string message) {
        if(Singleton<LoadingManager>.InstanceAwake() != null) {
            return Singleton<LoadingManager>.Instance.RegisterEvent(onStart, onEnd).Execute(scene, true, true, message);
        }
        else {
            // In the fallback both callbacks run synchronously inside this call. LoadScene does
            // not finish the load within the call, so onEnd runs before the new scene is active.
            if(!ReferenceEquals(onStart, null)) {
                onStart();
            }
            SceneManager.LoadScene(scene);
            if(!ReferenceEquals(onEnd, null)) {
                onEnd();
            }
            return null;
        }
    }
}
