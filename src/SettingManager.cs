/*
 * Opens and closes the settings panel as ApplicationManager's current dialog; board touches stay
 * off from EnableHud until DisableHud, so each open needs its matching close.
 */
using UnityEngine;

public class SettingManager : Singleton<SettingManager>, IDialog
{
    [Header("References")]
    [SerializeField] private UISettingManager _UISettingManager;

    public void EnableHud()
    {
        Singleton<ApplicationManager>.Instance.SetDialog(this);
        _UISettingManager.EnableHud();
        Singleton<GameManager>.Instance.DisableTouch();
    }

    public void DisableHud()
    {
        Singleton<ApplicationManager>.Instance.UnSetDialog(this);
        _UISettingManager.DisableHud();
        Singleton<GameManager>.Instance.EnableTouch();
    }
}
