/*
 * Checks the action events: each handler registered under an ActionID gets a post's argument, in
 * registration order, handlers of other IDs get nothing, and a removed handler is not called
 * again. The calls are made on a null MonoBehaviour, which works only because they are extension
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static ActionEnums;

public class ActionManagerTests
{
    [Fact]
    public void PostReachesEveryHandlerOfItsIdOnly()
    {
        MonoBehaviour mono = null;
        List<string> calls = new List<string>();
        System.Action<object> first = p => calls.Add("first " + p);
        System.Action<object> second = p => calls.Add("second " + p);
        System.Action<object> other = p => calls.Add("other " + p);
        mono.RegisterActionEvent(ActionID.RefreshUICoca, first);
        mono.RegisterActionEvent(ActionID.RefreshUICoca, second);
        mono.RegisterActionEvent(ActionID.RefreshUIDiamonds, other);

        mono.PostActionEvent(ActionID.RefreshUICoca, 7);
        Assert.Equal(new[] { "first 7", "second 7" }, calls);

        calls.Clear();
        mono.RemoveActionEvent(ActionID.RefreshUICoca, first);
        mono.PostActionEvent(ActionID.RefreshUICoca, 8);
        Assert.Equal(new[] { "second 8" }, calls);

        // Removes the remaining handlers so they stay out of later tests, which run one after
        // another in the same process.
        mono.RemoveActionEvent(ActionID.RefreshUICoca, second);
        mono.RemoveActionEvent(ActionID.RefreshUIDiamonds, other);
    }
}
