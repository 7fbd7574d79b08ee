/*
 * Dialog controller for the accessory shop that links the shop UI with AccessoryManager. EnableHud
 * opens the shop, blocks game touch, registers the dialog and requests a banner ad. DisableHud
 * reverses these steps, refreshes the coin and top-bar UI, closes the banner and runs the ads
 * bottom function. Its other methods forward shop actions either to the UI manager or to
 * AccessoryManager.
 */
using UnityEngine;

public class ShopAccessoryManager : Singleton<ShopAccessoryManager>, IDialog
{
    public UIShopAccessoryManager _UiShopAccessoryManager;

    public void Start()
    {
        _UiShopAccessoryManager.InitData();
    }

    public void EnableHud()
    {
        if(_UiShopAccessoryManager != null)
        {
            _UiShopAccessoryManager.EnableShop();
        }
        Singleton<GameManager>.Instance.DisableTouch();
        Singleton<ApplicationManager>.Instance.SetDialog(this);
        AdsManager.ExcuteBannerAds(this, () => {
            UnityCallAndroid.instance.ShowBanner();
        });
    }

    public void DisableHud()
    {
        if(_UiShopAccessoryManager != null)
        {
            _UiShopAccessoryManager.DisableShop();
        }
        Singleton<GameManager>.Instance.EnableTouch();
        Singleton<UIGameManager>.Instance.EnableHubCoins();
        Singleton<ApplicationManager>.Instance.UnSetDialog(this);
        Singleton<UIGameManager>.Instance.UpdateTopBarState();
        SoundManagerExtension.PlayAudioSound<ShopAccessoryManager>(this, AudioEnums.SoundId.TapOnButton);
        UnityCallAndroid.instance.CloseBanner();
        AdsManager.ExcuteShowBottomFunction(this);
    }

    public void PurchaseToScence(ShopAccessoryItem item, AccessStateEnums.StateId _StateId)
    {
        Singleton<AccessoryManager>.InstanceAwake().AddAccessory(item.GetItemAccessoryData(), _StateId, false);
        // The shop closes as soon as the item has been handed to AccessoryManager.
        DisableHud();
    }

    public void RealPurchaseAction(ItemAccessoryData item)
    {
        _UiShopAccessoryManager.PurchaseAction(item);
    }

    /// <summary>
    /// Recover only updates the shop UI, while RecoverAction below hands the item to
    /// AccessoryManager; the two are separate steps.
    /// </summary>
    public void Recover(ItemAccessoryData item)
    {
        _UiShopAccessoryManager.RecoverAction(item);
    }

    public void RecoverAction(ItemAccessoryData item)
    {
        Singleton<AccessoryManager>.InstanceAwake().RecoverShopAction(item);
    }

    public void PutToScene(ShopAccessoryItem item)
    {
        // Non-VIP and VIP items go through separate AccessoryManager placement methods, and any
        // type1 other than NonVip counts as VIP.
        if(item._itemData.type1 == AccessoryEnums.VipId.NonVip)
        {
            Singleton<AccessoryManager>.InstanceAwake().ShopPutToScene(item, AccessStateEnums.StateId.PutToScence);
        }
        else
        {
            Singleton<AccessoryManager>.InstanceAwake().ShopVipPutToScence(item, AccessStateEnums.StateId.PutToScence);
        }
        
    }

    public void PutRealAction(ItemAccessoryData itemData)
    {
        _UiShopAccessoryManager.PutAction(itemData);
    
    }


    public void UpdateData()
    {
        _UiShopAccessoryManager.UpdateShopsData();
    }

    public void TaskUnlockAcc(int id)
    {
        _UiShopAccessoryManager.TaskUnlockAcc(id);
    }

    public void UpdateFish()
    {
        _UiShopAccessoryManager.UpdateFish();
    }

}
