/*
 * Shows an accessory-unlocked notice and hides it on its own after 2.5 seconds. EnableHud shows
 * the panel, saves the unlock flag, registers itself as the current dialog, blocks game touch and
 * starts a timer coroutine. DisableHud runs from that timer or from a direct call. It undoes those
 * steps and refreshes the accessory UI.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class AccessoryNotice : Singleton<AccessoryNotice>, IDialog
{
    [SerializeField]
    private Transform         _TransAccessory;
    private CoroutineHandle   _CorHandlerDisappear;
    public void EnableHud()
    {
        if(!_TransAccessory.gameObject.activeSelf)
        {
            _TransAccessory.gameObject.SetActive(true);
        }


        PlayerData.SaveUnlockAccessory("true");
        Singleton<ApplicationManager>.InstanceAwake().SetDialog(this);

        Singleton<GameManager>.Instance.DisableTouch();
        // Killing any earlier timer first means a second EnableHud restarts the 2.5-second
        // countdown, so an old timer cannot close the new notice early.
        Timing.KillCoroutines(_CorHandlerDisappear);
        // Touch stays disabled until DisableHud restores it, from the timer or an earlier close.
        _CorHandlerDisappear = Timing.RunCoroutine(Disappear());

        Debug.Log("------AccessoryNotice------");


    }

    public void DisableHud()
    {
        // Stopping the timer here keeps a manual close from being followed by a second DisableHud
        // when the coroutine would have fired.
        Timing.KillCoroutines(_CorHandlerDisappear);
        if(_TransAccessory.gameObject.activeSelf)
        {
            _TransAccessory.gameObject.SetActive(false);
        }
        Singleton<ApplicationManager>.InstanceAwake().DisableDialog();
        Singleton<GameManager>.Instance.EnableTouch();
        Singleton<UIGameManager>.Instance.UpdateAccessory();
    }

    public IEnumerator<float>  Disappear()
    {
        yield return Timing.WaitForSeconds(2.5f);
        DisableHud();
    }

}
