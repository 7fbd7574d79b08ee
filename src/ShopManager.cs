/*
 * Singleton controller that opens and closes the shop, switching game touch and HUD parts and
 * showing a banner while the shop is open. EnableShop and DisableShop wrap EnableHud and
 * DisableHud with banner and statistics calls. _InteractShop is true between EnableHud and
 * DisableHud and gates NeedRefreshInteractItemView. On close, DisableHud counts shop closes and,
 * past a threshold and cooldown, shows a full-screen or video ad. The upgrade entry points store
 * the level and then grant a reward, refresh the coin text and refresh the item view.
 */
using System;
using UnityEngine;

public class ShopManager : Singleton<ShopManager>, IDialog
{
    [Header("References")]
    [SerializeField]
    private UIShopManager _UiShopManager;

    private bool _InteractShop;

    private int _UpgradeLevel;

    public Action _ActionMoveComplete;

    protected override void Awake()
    {
        base.Awake();
        _UiShopManager.Init();
    }

    public void EnableShop()
    {
        EnableHud();
        this.ExcuteBannerAds(delegate
        {
            UnityCallAndroid.instance.ShowBanner();
        });
        // Appending string.Empty turns the level number into the event's string value.
        UnityCallAndroid.instance.StatisticsAccumulateEvent("Shop_Event", "Level",
            PlayerData.LastLevelUnlocked + string.Empty);
    }

    public void DisableShop()
    {
        DisableHud();
        UnityCallAndroid.instance.CloseBanner();
        this.ExcuteShowBottomFunction();
    }

    public void DisableHud()
    {
        if (_UiShopManager != null)
        {
            _UiShopManager.DisableShop();
        }

        GameManager.Instance.EnableTouch();
        UIGameManager.Instance.EnableHubLevel();
        // Worked case: closes with the counter at 0 to 3 only increment it. On the close that
        // finds it at 4, an ad is tried if more than 120 seconds passed since the last one. If
        // that cooldown has not passed, the counter stays at 4, so each later close tries again.
        // Only an ad's completion callback resets the counter and timestamp.
        if (!PlayerData.IsRemoveAds && Contains.NumberTimeOpenShop >= 4)
        {
            if (Time.time - Contains.LastTimeShowFSAShop > 120f)
            {
                if (this.IsFullScreenAvailable())
                {
                    this.ExecuteFullScreenAds(delegate
                    {
                        Contains.LastTimeShowFSAShop = Time.time;
                        Contains.NumberTimeOpenShop = 0;
                    }, null);
                }
                else
                {
                    this.ExecuteVideoAds(delegate
                    {
                        Contains.LastTimeShowFSAShop = Time.time;
                        Contains.NumberTimeOpenShop = 0;
                    }, null);
                }
            }
            _InteractShop = false;
            return;
        }
        else
        {
            Contains.NumberTimeOpenShop++;
        }

        _InteractShop = false;
    }

    public void EnableHud()
    {
        if (_UiShopManager != null)
        {
            _UiShopManager.EnableHud();
        }

        GameManager.Instance.DisableTouch();
        UIGameManager.Instance.EnableHubCoins();
        _InteractShop = true;
    }

    public void RefreshOtherView()
    {
        _UiShopManager.RefreshOtherView();
    }

    public void RefreshItemView()
    {
        _UiShopManager.RefreshItemView();
    }

    public void RefreshInteractItemView()
    {
        _UiShopManager.RefreshInteractItemView();
    }

    public int GetMaxSeeDetail()
    {
        return _UiShopManager.GetMinLevelSeeDetails();
    }

    /// <summary>
    /// Refreshes only while the shop is open, so background updates skip a hidden view.
    /// </summary>
    public void NeedRefreshInteractItemView()
    {
        if (_InteractShop)
        {
            RefreshInteractItemView();
        }
    }

    public void OnUpgrade(int level)
    {
        _UpgradeLevel = level;
        OnBuyCompleted();
    }

    public void OnUpgradeAd(int level)
    {
        _UpgradeLevel = level;
        OnBuyRewardBoxCompleted();
    }

    private void OnBuyCompleted()
    {
        GameManager.Instance.SetBoxReward(_UpgradeLevel);
        Singleton<UIGameManager>.Instance.UpdateTextCoins(true);
        Singleton<ShopManager>.Instance.RefreshInteractItemView();
    }

    /// <summary>
    /// Differs from OnBuyCompleted only in the reward granted for the stored level.
    /// </summary>
    private void OnBuyRewardBoxCompleted()
    {
        GameManager.Instance.SetRandomYellowReward(_UpgradeLevel);
        Singleton<UIGameManager>.Instance.UpdateTextCoins(true);
        Singleton<ShopManager>.Instance.RefreshInteractItemView();
    }
}
