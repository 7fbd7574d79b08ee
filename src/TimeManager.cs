/*
 * Calls every registered action once per frame from Update, and adds its own accumulator of
 * elapsed frame time. Registration returns the manager so calls can be chained.
 */
using System;
using UnityEngine;

public class TimeManager : Singleton<TimeManager>
{
    #region Publish

    public TimeManager RegisterTimeUpdate(Action action)
    {
        HandleOnUpdateTime += action;
        return this;
    }

    public TimeManager UnregisterTimeUpdate(Action action)
    {
        HandleOnUpdateTime -= action;
        return this;
    }

    #endregion

    #region Private Variables

    private Action HandleOnUpdateTime;

    private float _CurrentTime;

    #endregion

    #region Monobehaviours

    private void Start()
    {
        // Registered in Start so the delegate has a subscriber before the first Update.
        RegisterTimeUpdate(OnUpdateTimes);
    }

    private void OnUpdateTimes()
    {
        _CurrentTime += Time.deltaTime;
    }

    private void Update()
    {
        HandleOnUpdateTime();
    }

    #endregion
}
