using UnityEngine;

/// <summary>
/// One scene object per manager type. Instance is set in Awake and cleared in OnDestroy;
/// InstanceAwake also finds the scene's object before its Awake has run.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    /// <summary>
    /// Instance, or the scene's object of this type when it has not woken yet; null when the scene has none.
    /// </summary>
    public static T InstanceAwake()
    {
        if (Instance != null)
        {
            return Instance;
        }
        return FindObjectOfType<T>();
    }

    protected virtual void Awake()
    {
        Instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        if (ReferenceEquals(Instance, this))
        {
            Instance = null;
        }
    }
}
