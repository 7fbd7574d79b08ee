/*
 * Presents the upgrade dialog. Init sets the current and upgraded item icons, shows the fish price
 * as "x" followed by the number, stores that price and refreshes the ad button. The ad button's
 * background and icon switch between the enabled and disabled sprites in adData according to
 * UnityCallAndroid.instance.rewardIsLoad. EnableHud shows the panel and effect, replays the icon
 * pop-in and lets the fish button be pressed only when FishBuff covers the stored price.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeUImanager : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] Transform _TransformUpgradeHud;
    [Header("UI")]
    [SerializeField] Transform _FxUpgrade;
    [SerializeField] Image _IconItem;
    [SerializeField] Image _IconUpgradeItem;
    [SerializeField] Button _BtnAd;
    [SerializeField] Button _BtnFish;
    [SerializeField] Text _TextFishUpgrade;
    public AdData adData;
    public Image _AdIconImg;
    public int _FishPrice;
    void InitAd()
    {
        UnityCallAndroid.instance.UnityRewardVideoIsLoad();
        // The background and the icon read the same flag, so they always show the same state.
        _BtnAd.gameObject.GetComponent<Image>().sprite = UnityCallAndroid.instance.rewardIsLoad ? adData._AdEnableBg : adData._AdDiableBg;
        _AdIconImg.sprite = UnityCallAndroid.instance.rewardIsLoad ? adData._AdEnableIcon : adData._AdDiableIcon;
    }
    public void Update()
    {
    }
    public void Init(Sprite icon, Sprite upgradeIcon, int fishPrice)
    {
        _IconItem.sprite = icon;
        _IconUpgradeItem.sprite = upgradeIcon;
        _TextFishUpgrade.text = "x" + fishPrice;
        _FishPrice = fishPrice;
        InitAd();
    }
    public void EnableHud()
    {
        if (_TransformUpgradeHud != null)
            _TransformUpgradeHud.gameObject.SetActive(true);
        _FxUpgrade.gameObject.SetActive(true);
        if (_IconUpgradeItem != null)
        {
            // Completes any running tween, then resets the scale before starting a new pop-in, so
            // reopening the dialog always animates from 0 to 1 in 0.2s.
            _IconUpgradeItem.transform.DOComplete();
            _IconUpgradeItem.transform.localScale = Vector3.zero;
            _IconUpgradeItem.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        }
        // With a price of 1 the button is pressable at FishBuff 1 or more and disabled at 0.
        _BtnFish.interactable = PlayerData.FishBuff >= _FishPrice;
    }
    public void Close()
    {
        if (_TransformUpgradeHud != null)
            _TransformUpgradeHud.gameObject.SetActive(false);
        _FxUpgrade.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the disabled ad art and clears rewardIsLoad, so a second tap in
    /// Upgrademanager.LoadRewardAd takes the loading-alert branch instead of playing another video.
    /// </summary>
    public void DiableAd()
    {
        _BtnAd.gameObject.GetComponent<Image>().sprite = adData._AdDiableBg;
        _AdIconImg.sprite = adData._AdDiableIcon;
        UnityCallAndroid.instance.rewardIsLoad = false;
    }
}
