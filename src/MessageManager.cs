/*
 * Shows a message through UIMessageManager and hides it with a MEC timer coroutine; the one stored
 * handle lets a new message or DisableHud cancel a pending hide.
 */
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class MessageManager : Singleton<MessageManager>
{
    [Header("References")]
    [SerializeField] private UIMessageManager _UIMessageManager;

    private CoroutineHandle _CorHandlerDisappear;

    /// <summary>
    /// Shows the message for 2 seconds; a new message restarts the time.
    /// </summary>
    public void ShowMessage(string message)
    {
        _UIMessageManager.SetMessage(message);
        _UIMessageManager.EnableHud();
        // Without this, an earlier timer could close the new message before its 2 seconds.
        Timing.KillCoroutines(_CorHandlerDisappear);
        _CorHandlerDisappear = Timing.RunCoroutine(Disappear());
    }

    public void DisableHud()
    {
        Timing.KillCoroutines(_CorHandlerDisappear);
        _UIMessageManager.Close();
    }

    private IEnumerator<float> Disappear()
    {
        yield return Timing.WaitForSeconds(2f);
        _UIMessageManager.Close();
    }
}
