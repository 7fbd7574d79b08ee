/*
 * Runs the upgrade offer for a merged item. UpgradeItemLevel records the current and target
 * levels, fixes the fish price at 1 and passes icons and price to the UI component. EnableHud then
 * shows it, blocks touch, marks the shop as up and requests a banner through AdsManager. Paying
 * fish or watching a rewarded video applies upgrade_level through ShopManager.OnUpgradeAd and
 * closes the dialog, while CloseNoUpgrade applies item_level through ShopManager.OnUpgrade.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;

public class Upgrademanager : Singleton<Upgrademanager>,IDialog{
    [Header("UI")]
    [SerializeField] UpgradeUImanager _UpgradeManager;
	[Header("Data")]
	[SerializeField] ItemNodeImage _ItemNodeImages;
	/// <summary>
	/// Stored by UpgradeItemLevel for the later button handlers; both stay 0 until it runs.
	/// </summary>
	int item_level;
	int upgrade_level;
	[SerializeField]ItemNodeGroupData _ItemNodeGroupData;
	int _UpgradeFishPrice;
    public void UpgradeItemLevel(int item_level,int upgrade_level)
    {
        Sprite icon = _ItemNodeImages.GetSpriteWithLevel(item_level);
        Sprite upgradeIcon = _ItemNodeImages.GetSpriteWithLevel(upgrade_level);
		this.item_level = item_level;
		this.upgrade_level = upgrade_level;
		_UpgradeFishPrice = 1;
		//Init ui
        _UpgradeManager.Init(icon, upgradeIcon, _UpgradeFishPrice);
    }

    public void EnableHud()
    {
        _UpgradeManager.EnableHud();
        Singleton<GameManager>.Instance.DisableTouch();
        Singleton<ApplicationManager>.Instance.SetIsUpShop(true);
		AdsManager.ExcuteBannerAds(this,()=>{
			UnityCallAndroid.instance.ShowBanner();
		});
    }

    public void DisableHud()
    {
        _UpgradeManager.Close();
        Singleton<GameManager>.Instance.EnableTouch();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        Singleton<ApplicationManager>.Instance.SetIsUpShop(false);
		AdsManager.ExcuteShowBottomFunction(this);
	}

    public void Ad()
    {
        LoadRewardAd();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }

    public void Fish()
    {
        // The balance check is in UpgradeUImanager.EnableHud, which disables the fish button below
        // the price; here the price is deducted and saved at once.
        PlayerData.FishBuff -= _UpgradeFishPrice;
        PlayerData.SaveFishBuff();
        ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshFishCount, null);
        UnityCallAndroid.instance.Buy("Upgrade", 1, _UpgradeFishPrice);
        Singleton<ShopManager>.InstanceAwake().OnUpgradeAd(upgrade_level);
        Singleton<Upgrademanager>.InstanceAwake().DisableHud();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        UnityCallAndroid.instance.StatisticsAccumulateEvent("Upgrade_Event", "upgrade_level", (upgrade_level + string.Empty));
	}

    /// <summary>
    /// Applies the unchanged item_level and leaves closing the dialog to the caller.
    /// </summary>
    public void CloseNoUpgrade() {
        Singleton<ShopManager>.InstanceAwake().OnUpgrade(item_level);
    }

    public void LoadRewardAd()
    {
        // A loaded reward video is played with WatchAd passed as its callback, and the ad button
        // is greyed out with the flag cleared; otherwise only an ad-loading alert is shown.
        if (UnityCallAndroid.instance.rewardIsLoad)
        {
            AdsManager.ExecuteVideoAds(this, WatchAd);
            _UpgradeManager.DiableAd();
        }
        else
        {
            Singleton<ApplicationManager>.Instance.AlertAdIsLoading();
        }
    }

    /// <summary>
    /// Grants the same upgrade and statistics event as Fish, but takes no fish.
    /// </summary>
    public void WatchAd()
    {
		Debug.Log ("WatchAd_UpgradeLevel WatchAd" + upgrade_level);
        Singleton<ShopManager>.InstanceAwake().OnUpgradeAd(upgrade_level);
        Singleton<Upgrademanager>.InstanceAwake().DisableHud();
        UnityCallAndroid.instance.StatisticsAccumulateEvent("Upgrade_Event", "upgrade_level", (upgrade_level+string.Empty));
    }
}
