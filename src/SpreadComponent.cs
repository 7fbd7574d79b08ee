/*
 * Runs a timed action each time the object is enabled. When duration is at least 0.01 seconds, a
 * MEC coroutine waits that long and then acts on id: Spread and Vip deactivate the object, and
 * UpdateFish posts RefreshFishCount and updates the VIP grade state. OnDisable kills the pending
 * coroutine, so a timer never fires after the object is switched off.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
public class SpreadComponent : MonoBehaviour {

    [Header("Float")]
    [SerializeField]
    private float duration;
    [SerializeField]
    private ActionPoolEnums.ActionsPoolId id;

    private CoroutineHandle handleCoroutine;

    public void OnEnable () {
        // A duration under 0.01 starts no timer, so the object stays active until something else
        // disables it.
        if (duration < 0.01f) {
            return;
        }
        // Killing the earlier handle first keeps a quick re-enable from running two timers at
        // once.
        Timing.KillCoroutines (handleCoroutine);
        handleCoroutine = Timing.RunCoroutine (DoReturn ());
    }

    private IEnumerator<float> DoReturn () {
        yield return Timing.WaitForSeconds (duration);
        switch (id) {
            case ActionPoolEnums.ActionsPoolId.Spread:
                ReturnPools ();
                break;
            // This case leaves the object active.
            case ActionPoolEnums.ActionsPoolId.UpdateFish:
                this.PostActionEvent(ActionEnums.ActionID.RefreshFishCount);
                    Singleton<VipManager>.Instance.UpdateVipGradeState();
                break;
            case ActionPoolEnums.ActionsPoolId.Vip:
                ReturnPools();
                break;
        }
    }

    public void OnDisable () {
        Timing.KillCoroutines (handleCoroutine);
    }

    public void ReturnPools () {
        // Deactivating makes the instance free again, since SpreadManager reuses only inactive
        // copies.
        gameObject.SetActive (false);
    }
}
