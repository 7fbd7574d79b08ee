using UnityEngine;

public class TipsManager : Singleton<TipsManager>, IDialog
{
    [SerializeField] private Transform _TransformDogsTips;

    /// <summary>
    /// After running short of coins or fish: the VIP screen.
    /// </summary>
    public void OpenVipTips()
    {
        Singleton<VipManager>.Instance.EnableHud();
    }

    /// <summary>
    /// Fish bought to pay for coins: the panel that turns fish into coins.
    /// </summary>
    public void PayForCoins()
    {
        Singleton<FishConsumeManager>.Instance.EnableHud();
    }

    /// <summary>
    /// At the last levels of a room: the dogs tip panel.
    /// </summary>
    public void OpenDogsTips()
    {
        Singleton<ApplicationManager>.Instance.SetDialog(this);
        EnableHud();
    }

    public void EnableHud()
    {
        _TransformDogsTips.gameObject.SetActive(true);
        Singleton<GameManager>.Instance.DisableTouch();
    }

    public void DisableHud()
    {
        Singleton<ApplicationManager>.Instance.UnSetDialog(this);
        _TransformDogsTips.gameObject.SetActive(false);
        Singleton<GameManager>.Instance.EnableTouch();
    }
}
