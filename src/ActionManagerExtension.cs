using System;
using System.Collections.Generic;
using UnityEngine;
using static ActionEnums;

/// <summary>
/// Event bus: PostActionEvent calls every handler registered for the id, in registration order.
/// </summary>
public static class ActionManagerExtension
{
    private static readonly Dictionary<ActionID, List<Action<object>>> _Handlers = new Dictionary<ActionID, List<Action<object>>>();

    public static void RegisterActionEvent(this MonoBehaviour mono, ActionID id, Action<object> action)
    {
        List<Action<object>> list;
        if (!_Handlers.TryGetValue(id, out list))
        {
            list = new List<Action<object>>();
            _Handlers.Add(id, list);
        }
        list.Add(action);
    }

    public static void RemoveActionEvent(this MonoBehaviour mono, ActionID id, Action<object> action)
    {
        List<Action<object>> list;
        if (_Handlers.TryGetValue(id, out list))
        {
            list.Remove(action);
        }
    }

    public static void PostActionEvent(this MonoBehaviour mono, ActionID id, object param = null)
    {
        List<Action<object>> list;
        if (!_Handlers.TryGetValue(id, out list))
        {
            return;
        }
        // A copy, so handlers may register or remove while the event runs.
        foreach (Action<object> action in list.ToArray())
        {
            action(param);
        }
    }
}
