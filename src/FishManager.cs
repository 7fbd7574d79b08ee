/*
 * Wraps UIFishManager as a dialog. It listens for SetStateInteractUI action events and stores
 * their bool in IsReady, which Awake first sets to true. EnableFish registers the dialog, requests
 * a banner, opens the fish UI, blocks touch, and may start the HowToUseFish tutorial. DisableFish
 * unregisters the dialog, closes the banner, shows the bottom ad, and then closes the UI only when
 * IsReady is true.
 */
using System;
using MEC;
using UnityEngine;
using static ActionEnums;

public class FishManager : Singleton<FishManager>,IDialog
{
    #region References

    [Header("References")]
    [SerializeField]
    private UIFishManager _UIFishManager;

    #endregion

    #region Action Info

    private Action<object> HandleStateInteractUI;

    #endregion

    private bool IsReady;

    protected override void Awake()
    {
        base.Awake();
        RegisterAction();
        OnInteractUI(true);
    }

    protected override void OnDestroy()
    {
        UnRegisterAction();
        base.OnDestroy();
    }

    private void RegisterAction()
    {
        // The delegate is kept in a field so the same reference can be removed in OnDestroy. The
        // payload is cast to bool, so any other type throws InvalidCastException.
        HandleStateInteractUI = (object param) => { Instance.OnInteractUI((bool)param); };
        this.RegisterActionEvent(ActionID.SetStateInteractUI, HandleStateInteractUI);
    }

    private void OnInteractUI(bool state)
    {

        IsReady = state;
    }

    private void UnRegisterAction()
    {
        this.RemoveActionEvent(ActionID.SetStateInteractUI, HandleStateInteractUI);
    }
    public void EnableFish()
    {
        ApplicationManager.Instance.SetDialog(this);
        AdsManager.ExcuteBannerAds(this, () => { UnityCallAndroid.instance.ShowBanner();});
        EnableHud();
    }
    public void DisableFish()
    {
        ApplicationManager.Instance.UnSetDialog(this);
        UnityCallAndroid.instance.CloseBanner();
        AdsManager.ExcuteShowBottomFunction(this);
        DisableHud();
    }
    public void DisableHud()
    {
        // While not ready, this returns before restoring touch or closing the UI. DisableFish has
        // already unregistered the dialog and closed the banner by then.
        if (!IsReady)
        {
            return;
        }
       Singleton<GameManager>.Instance.EnableTouch();
        if (_UIFishManager != null)
        {
            _UIFishManager.DiableFish();
        }
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        // The tutorial is marked complete on each successful close.
        TutorialManagerExtension.PostCompletedTutorial(this, TutorialEnums.TutorialId.HowToUseFish);
    }

    public void EnableHud()
    {

        if (_UIFishManager != null)
        {
            _UIFishManager.EnableFish();
        }
        Singleton<GameManager>.Instance.DisableTouch();
        // The tutorial starts only if it has not been completed and at least one fish buff is
        // held.
        if (!TutorialManagerExtension.IsTutorialCompleted(this, TutorialEnums.TutorialId.HowToUseFish) &&
            PlayerData.FishBuff>0)
        {
            Debug.Log("ExecuteTutorialHowToUseFish");
            TutorialManagerExtension.ExecuteTutorial(this, TutorialEnums.TutorialId.HowToUseFish);
        }
    }
    public Vector3 GetClickFishPoi()
    {
        return _UIFishManager.GetClickFishPoi();
    }
    public void UpdateFishTime(int time)
    {
        _UIFishManager.UpdateTime(time);
    }

    public void UpdateBuffTime()
    {
        if (_UIFishManager != null)
        {
            _UIFishManager.UpdateBuffTime();
        }
    }

    public bool LoadIsReady()
    {
        return IsReady;
    }
    
    public void UpdateFish()
    {
        _UIFishManager.UpdateFishEnable();
    }
}
