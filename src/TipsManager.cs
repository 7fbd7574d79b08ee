using UnityEngine;

public class TipsManager : Singleton<TipsManager>, IDialog
{
    [SerializeField] private Transform _TransformDogsTips;

    // Store package that the dogs tip opens.
    [SerializeField] private string _DogsPackageName;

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
    /// At the last levels of a room: a tip pointing at the dogs game in the store.
    /// </summary>
    public void OpenDogsTips()
    {
        Singleton<ApplicationManager>.Instance.SetDialog(this);
        EnableHud();
    }

    public void OpenDogsGame()
    {
        UnityCallAndroid.instance.OpenGooglePlayGame(_DogsPackageName);
        DisableHud();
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
