/*
 * Effect object that removes itself. Each time it is enabled with a duration of at least 0.01
 * seconds, it starts a timer that destroys the game object after that duration. Disabling it
 * destroys it at once.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class FxAccessory : MonoBehaviour
{
    [Header("Float")]
    [SerializeField]
    private float           duration;

    private CoroutineHandle handleCoroutine;


    public void OnEnable()
    {
        // A zero or tiny duration skips the timer, so the effect stays alive until it is disabled.
        if(duration < 0.01f)
        {
            return;
        }

        Timing.KillCoroutines(handleCoroutine);
        handleCoroutine = Timing.RunCoroutine(DoReturn());
    }

    IEnumerator<float>  DoReturn()
    {
        yield return Timing.WaitForSeconds(duration);
        ReturnPools();
    }

    public void OnDisable()
    {
        Timing.KillCoroutines(handleCoroutine);
        // Disabling also destroys the object, so an effect hidden by SetActive(false) cannot be
        // shown again.
        Destroy(gameObject, 0f);
    }


    public void ReturnPools()
    {
        Destroy(gameObject);
    }
}
