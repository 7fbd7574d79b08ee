using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools by PoolId. The scene hands in each id's prefab with one SetPool at start; every
/// later SetPool returns a copy to the pool.
/// </summary>
public static class PoolExtension
{
    private static readonly Dictionary<PoolEnums.PoolId, Transform> _Prefabs = new Dictionary<PoolEnums.PoolId, Transform>();

    private static readonly Dictionary<PoolEnums.PoolId, Stack<Transform>> _Free = new Dictionary<PoolEnums.PoolId, Stack<Transform>>();

    /// <summary>
    /// A free copy of the id's prefab, or a new one; null when no prefab was handed in.
    /// </summary>
    public static Transform GetPool(this PoolEnums.PoolId id, bool active = false)
    {
        Transform result = null;
        Stack<Transform> free;
        if (_Free.TryGetValue(id, out free))
        {
            // Copies destroyed since they came back (a scene unload) are dropped.
            while (free.Count > 0 && result == null)
            {
                result = free.Pop();
            }
        }
        if (result == null)
        {
            Transform prefab;
            if (!_Prefabs.TryGetValue(id, out prefab))
            {
                return null;
            }
            result = Object.Instantiate(prefab);
        }
        result.gameObject.SetActive(active);
        return result;
    }

    public static void SetPool(this PoolEnums.PoolId id, Transform t)
    {
        if (!_Prefabs.ContainsKey(id))
        {
            _Prefabs.Add(id, t);
            return;
        }
        t.gameObject.SetActive(false);
        Stack<Transform> free;
        if (!_Free.TryGetValue(id, out free))
        {
            free = new Stack<Transform>();
            _Free.Add(id, free);
        }
        free.Push(t);
    }
}
