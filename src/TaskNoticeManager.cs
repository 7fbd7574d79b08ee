/*
 * Shows a short task notice that hides itself 2.5 seconds later through an MEC coroutine, blocking
 * game touches while it is visible. Enabling also saves the task unlock flag, and hiding restores
 * touches and updates the task button.
 */
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using UnityEngine;

public class TaskNoticeManager : Singleton<TaskNoticeManager>, IDialog
{
    [SerializeField] private Transform _TransTaskNotice;

    private CoroutineHandle _CorHandlerDisappear;

    public void EnableHud()
    {
        if (!_TransTaskNotice.gameObject.activeSelf)
        {
            _TransTaskNotice.gameObject.SetActive(true);
        }
        PlayerData.SaveUnlockTask("true");
        ApplicationManager.InstanceAwake().SetDialog(this);
        GameManager.Instance.DisableTouch();

        // Killing any earlier countdown first means a repeated call restarts the 2.5 seconds
        // instead of running two countdowns.
        Timing.KillCoroutines(_CorHandlerDisappear);

        _CorHandlerDisappear = Timing.RunCoroutine(Disappear());
        Debug.Log("------LuckyCatEnable------");
    }

    public void DisableHud()
    {
        Timing.KillCoroutines(_CorHandlerDisappear);
        if (_TransTaskNotice.gameObject.activeSelf)
        {
            _TransTaskNotice.gameObject.SetActive(false);
        }

        ApplicationManager.InstanceAwake().DisableDialog();
        GameManager.Instance.EnableTouch();
        UIGameManager.Instance.UpdateTaskButton();
    }

    public IEnumerator<float> Disappear()
    {
        yield return Timing.WaitForSeconds(2.5f);
        DisableHud();
    }
}
