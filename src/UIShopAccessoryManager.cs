/*
 * Builds and maintains two scrolling lists of accessory items: a shop list of unbought items and a
 * storage list of owned ones, each item's state read from a per-ID int flag in PlayerData.
 * InitData must run before anything else, since it creates both lists. Purchase, unlock, recover
 * and put calls then move items between the lists or restate them, SortAction reorders storage and
 * refreshes every item's display, and UpdateSize resizes both scroll contents to fit. Shop entries
 * are gated by a scene tier derived from the last unlocked level, and UpdateShopsData adds newly
 * reachable items when that tier rises.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShopAccessoryManager:MonoBehaviour
{
    public ShopAccessoryItem profab;
    private List<ShopAccessoryItem> _StorageDatas;
    private List<ShopAccessoryItem> _ShopDatas;
    public AccessoryGroupData _GroupData;
    public Transform _ContentShop;
    public Transform _ContentStorage;
    public Transform _ShopHub;
    public Transform _StorageHub;
    public GameObject _StorageEnable;
    public GameObject _StorageDisable; 
    public GameObject _ShopEnable;
    public GameObject _ShopDisable;

    /// <summary>
    /// True while the shop tab is shown and false for storage; UpdateTabsState turns it into panel
    /// visibility.
    /// </summary>
    bool ShopEnable;
    public Transform _TransformAccessoryShop;
    public Transform _TransEmptyNotice;
    /// <summary>
    /// _MaxScence and _PreMaxScence hold the current and last-seen scene tier from
    /// GetMaxScenceUnlock, so UpdateShopsData can add only the items whose scene lies between them.
    /// </summary>
    int _MaxUnlock;
    int _MaxScence;
    int _PreMaxScence;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Each call instantiates a fresh object for every listed item under the two contents and
    /// starts new lists, so it belongs at setup.
    /// </summary>
    public void InitData()
    {
        _MaxUnlock = PlayerData.LastLevelUnlocked;
        Debug.Log("_maxUnlock=========="+ _MaxUnlock);
       
        _MaxScence = GetMaxScenceUnlock();
        _PreMaxScence = _MaxScence;

        _ShopDatas = new List<ShopAccessoryItem>();
        _StorageDatas = new List<ShopAccessoryItem>();
        for (int i = 0; i < _GroupData.LoadItemAccessory().Length; i++)
        {
            // A flag of 1 or 2 sends the item to storage; 0 or any other value means unbought,
            // which only the shop list can hold.
            int flag = PlayerData.LoadItemShopAccessory(_GroupData.LoadItemAccessory()[i].ID);
            if (LoadItemProperty(flag) == AccessStateEnums.StateId.ToBePurchase)
            {
                // VIP1 items skip the scene gate; e.g. at level 15 (tier 1), an unbought item with
                // scene 2 is left out unless it is VIP1.
                if (_GroupData.LoadItemAccessory()[i].scene <= _MaxScence||_GroupData.LoadItemAccessory()[i].type1 == AccessoryEnums.VipId.VIP1)
                {
                    GameObject itemObject = Instantiate(profab.gameObject, _ContentShop);
                    ShopAccessoryItem shopAccessoryItem = itemObject.GetComponent<ShopAccessoryItem>();
                    shopAccessoryItem.SetItemAccessory(_GroupData.LoadItemAccessory()[i]);
                    shopAccessoryItem.SetStateId(LoadItemProperty(flag));
                    _ShopDatas.Add(shopAccessoryItem);
                }
            }
            else
            {
                GameObject itemObject = Instantiate(profab.gameObject, _ContentStorage);
                ShopAccessoryItem shopAccessoryItem = itemObject.GetComponent<ShopAccessoryItem>();
                shopAccessoryItem.SetItemAccessory(_GroupData.LoadItemAccessory()[i]);
                shopAccessoryItem.SetStateId(LoadItemProperty(flag));
                _StorageDatas.Add(shopAccessoryItem);

            }
        }
        UpdateTabsState();
        // Returns both scroll views to their starting position after the rebuild.
        _ShopHub.GetComponent<ScrollRect>().content.localPosition = Vector3.zero;
        _StorageHub.GetComponent<ScrollRect>().content.localPosition = Vector3.zero;
    }
    public void UpdateShopsData()
    {       
        _MaxScence = GetMaxScenceUnlock();
        Debug.Log("UpdateShopsData" + _MaxScence+","+_PreMaxScence);
        // Only a rise adds items, and only those in the new range; e.g. going from tier 0 to tier
        // 1 adds unbought items whose scene is exactly 1 (greater than 0, at most 1).
        if (_MaxScence>_PreMaxScence)
        {
            for (int i = 0; i < _GroupData.LoadItemAccessory().Length; i++)
            {
                int flag = PlayerData.LoadItemShopAccessory(_GroupData.LoadItemAccessory()[i].ID);
                if (LoadItemProperty(flag) == AccessStateEnums.StateId.ToBePurchase)
                {
                    if (_GroupData.LoadItemAccessory()[i].scene <= _MaxScence&&_GroupData.LoadItemAccessory()[i].scene>_PreMaxScence)
                    {
                        GameObject itemObject = Instantiate(profab.gameObject, _ContentShop);
                        ShopAccessoryItem shopAccessoryItem = itemObject.GetComponent<ShopAccessoryItem>();
                        shopAccessoryItem.SetItemAccessory(_GroupData.LoadItemAccessory()[i]);
                        shopAccessoryItem.SetStateId(LoadItemProperty(flag));
                        _ShopDatas.Add(shopAccessoryItem);
                    }
                }
            }
            UpdateSize();
        }
        // Updated on every call so the next comparison starts from the current tier.
        _PreMaxScence = _MaxScence;
    }
    public void EnableShop()
    {
        if (!_TransformAccessoryShop.gameObject.activeSelf)
        {
            _TransformAccessoryShop.gameObject.SetActive(true);
        }
        // Opens on the shop tab only when storage is empty, and on storage otherwise.
        ShopEnable = _StorageDatas.Count == 0 ? true : false;
        UpdateTabsState();
        SortAction();
    }
    public void DisableShop()
    {
        if (_TransformAccessoryShop.gameObject.activeSelf)
        {
            _TransformAccessoryShop.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Expects a shop item with this ID; Find returns null otherwise and the SetParent call throws.
    /// The state shown afterwards is whatever flag PlayerData holds for the ID once RealPurchase
    /// has run.
    /// </summary>
    public void PurchaseAction(ItemAccessoryData itemAccdata)
    {
        ShopAccessoryItem purchaseItem = _ShopDatas.Find((ShopAccessoryItem itemdata) => 
        {
            return itemdata.GetID() == itemAccdata.ID;
        });
        RealPurchase(purchaseItem);

        purchaseItem.transform.SetParent(_ContentStorage);
        _ShopDatas.Remove(purchaseItem);
        _StorageDatas.Add(purchaseItem);
        purchaseItem.SetStateId(LoadItemProperty(PlayerData.LoadItemShopAccessory(purchaseItem.GetID())));
        SortAction();
        UpdateSize();
    }
    /// <summary>
    /// Spends according to buy_resource. Coins use Helper's value-and-unit arithmetic, while fish
    /// use a plain int comparison. When funds fall short, nothing is spent, saved or reported.
    /// </summary>
    public void RealPurchase(ShopAccessoryItem _itemDataShop)
    {
        ItemAccessoryData itemAccessoryData = _itemDataShop._itemData;
        if (itemAccessoryData.buy_resource == AccessoryEnums.BuyResourceId.Coins)
        {
            // Coins are kept as a value plus a unit, so comparison and subtraction go through
            // Helper rather than plain arithmetic on PlayerData.Coins.
            if (Helper.IsSmaller(PlayerData.Coins,PlayerData.CoinUnit,itemAccessoryData.buy_value,itemAccessoryData.buy_value_unit))
            {
            }
            else
            {
                Helper.MinusValue(PlayerData.Coins, PlayerData.CoinUnit, itemAccessoryData.buy_value, itemAccessoryData.buy_value_unit, out PlayerData.Coins, out PlayerData.CoinUnit);

                PlayerData.SaveCoins();               
                this.PostActionEvent(ActionEnums.ActionID.RefreshCatPrice);
                UnityCallAndroid.instance.StatisticsAccumulateEvent("Accessory_Event", new string[] { "accessory_id", itemAccessoryData.ID + "" });
            }
        }
        else if (itemAccessoryData.buy_resource == AccessoryEnums.BuyResourceId.Fish)
        {
            if (PlayerData.FishBuff >= itemAccessoryData.buy_value)
            {
                // buy_value is cast to int for the deduction; e.g. a price of 5 with FishBuff 12
                // leaves 7, which is saved before the fish count display is refreshed.
                PlayerData.FishBuff -= (int)itemAccessoryData.buy_value;
                PlayerData.SaveFishBuff();
                this.PostActionEvent(ActionEnums.ActionID.RefreshFishCount);
                UnityCallAndroid.instance.StatisticsAccumulateEvent("Accessory_Event", new string[] { "accessory_id", itemAccessoryData.ID + "" });
                UnityCallAndroid.instance.Buy("Accessory",1,(double)itemAccessoryData.buy_value);
            }
        }
    }
    /// <summary>
    /// Writes no flag; it only shows what PlayerData already holds for the ID and re-sorts. A
    /// missing ID makes Find return null and the next call throw.
    /// </summary>
    public void RecoverAction(ItemAccessoryData itemAccdata)
    {
        ShopAccessoryItem storageItem = _StorageDatas.Find((ShopAccessoryItem itemdata) =>
        {
            return itemdata.GetID() == itemAccdata.ID;
        });
        
        storageItem.SetStateId(LoadItemProperty(PlayerData.LoadItemShopAccessory(storageItem.GetID())));
        SortAction();
    }
    /// <summary>
    /// Same steps as RecoverAction: it reads the stored flag for the item, restates it and
    /// re-sorts, without saving anything.
    /// </summary>
    public void PutAction(ItemAccessoryData itemAccdata)
    {
        ShopAccessoryItem storageItem = _StorageDatas.Find((ShopAccessoryItem itemdata) =>
        {
            return itemdata.GetID() == itemAccdata.ID;
        });
        
        storageItem.SetStateId(LoadItemProperty(PlayerData.LoadItemShopAccessory(storageItem.GetID())));
        SortAction();
    }

    /// <summary>
    /// Orders storage by the numeric state value first and by ID second. IDs compare as strings, so
    /// "10" sorts before "9".
    /// </summary>
    private void SortAction()
    {
        _StorageDatas.Sort(delegate (ShopAccessoryItem s1, ShopAccessoryItem s2)
        {
            if (s1._StateId.CompareTo(s2._StateId) == 0)
            {
                return s1.GetID().CompareTo(s2.GetID());
            }
            else
            {
                return s1._StateId.CompareTo(s2._StateId);
            }
        });

        // Sibling index i mirrors list position, so the storage children appear in the sorted
        // order.
        for (int i=0;i<_StorageDatas.Count;i++)
        {
            _StorageDatas[i].transform.SetSiblingIndex(i);
        }
        // Every item in both lists redraws its state and button text, so shop items also pick up
        // changes in funds after a purchase.
        _ShopDatas.ForEach((ShopAccessoryItem item)=> {
            item.UpdateState();
            item.SetActionText();
        });
        _StorageDatas.ForEach((ShopAccessoryItem item) => {
            item.UpdateState();
            item.SetActionText();
        });
    }

    /// <summary>
    /// true selects the shop tab and false selects storage; tapping the tab already shown returns
    /// without sound or redraw.
    /// </summary>
    public void BtnChangeTab(bool change)
    {
        if (ShopEnable==change)
        {
            return;
        }
        this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
        ShopEnable = change;
        UpdateTabsState();
    }
    void UpdateTabsState()
    {
        if (ShopEnable)
        {
            _ShopEnable.SetActive(true);
            _ShopDisable.SetActive(false);
            _StorageDisable.SetActive(true);
            _StorageEnable.SetActive(false);
            _ShopHub.gameObject.SetActive(true);
            _StorageHub.gameObject.SetActive(false);
            _TransEmptyNotice.gameObject.SetActive(false);
        }
        else
        {
            _ShopEnable.SetActive(false);
            _ShopDisable.SetActive(true);
            _StorageDisable.SetActive(false);
            _StorageEnable.SetActive(true);
            _ShopHub.gameObject.SetActive(false);
            _StorageHub.gameObject.SetActive(true);
            IsStorageEmpty();
        }
        UpdateSize();
    }

    /// <summary>
    /// Content height is rows times the prefab height, plus 30 between rows; e.g. 3 items of height
    /// 200 give 3*200 + 2*30 = 660. An empty list gets 0, avoiding the -30 that the count-minus-one
    /// term would give.
    /// </summary>
    void UpdateSize()
    {
        Vector2 storageSizeDelta = _ContentStorage.GetComponent<RectTransform>().sizeDelta;
        if (_StorageDatas.Count!=0)
        {           
            storageSizeDelta = new Vector2(storageSizeDelta.x, profab.GetComponent<RectTransform>().sizeDelta.y * _StorageDatas.Count + (_StorageDatas.Count - 1) * 30);
        }else
        {
            storageSizeDelta = new Vector2(storageSizeDelta.x, 0);
        }
        _ContentStorage.GetComponent<RectTransform>().sizeDelta = storageSizeDelta;


        Vector2 ShopSizeDelta = _ContentShop.GetComponent<RectTransform>().sizeDelta;
        if (_ShopDatas.Count!=0)
        {
            ShopSizeDelta = new Vector2(ShopSizeDelta.x, profab.GetComponent<RectTransform>().sizeDelta.y * _ShopDatas.Count+(_ShopDatas.Count-1)*30);
        }else
        {
            ShopSizeDelta = new Vector2(ShopSizeDelta.x, 0);
        }
        _ContentShop.GetComponent<RectTransform>().sizeDelta = ShopSizeDelta;
    }


    /// <summary>
    /// Maps stored flags 0, 1 and 2 to ToBePurchase, Recover and PutToScence; any other value,
    /// negatives included, counts as unbought.
    /// </summary>
    public AccessStateEnums.StateId LoadItemProperty(int flag)
    {
        if (flag == 0)
        {
            return AccessStateEnums.StateId.ToBePurchase;
        }
        else if (flag == 1)
        {
            return AccessStateEnums.StateId.Recover;
        }
        else if (flag == 2)
        {
            return AccessStateEnums.StateId.PutToScence;
        }
        else
        {
            return AccessStateEnums.StateId.ToBePurchase;
        }
    }
    /// <summary>
    /// Levels 1 to 10 give tier 0, 11 to 20 tier 1 and 21 to 30 tier 2; any other level, such as 0
    /// or 31, also falls through to 0. It also refreshes _MaxUnlock as a side effect.
    /// </summary>
    public int GetMaxScenceUnlock()
    {
        _MaxUnlock = PlayerData.LastLevelUnlocked;
        int MaxScence = 0;
        if (_MaxUnlock >= 1 && _MaxUnlock <= 10)
        {
            MaxScence = 0;
        }
        else if (_MaxUnlock > 10 && _MaxUnlock <= 20)
        {
            MaxScence = 1;
        }
        else if (_MaxUnlock > 20 && _MaxUnlock <= 30)
        {
            MaxScence = 2;
        }
        return MaxScence;
    }
    /// <summary>
    /// Grants an item without payment. Unlike PurchaseAction, it saves the Recover flag itself. The
    /// int id is matched as a string against GetID, and a missing ID makes Find return null and
    /// SetParent throw.
    /// </summary>
    public void TaskUnlockAcc(int id)
    {
        ShopAccessoryItem unlockItem = _ShopDatas.Find((ShopAccessoryItem itemdata) =>
        {
            return itemdata.GetID() == id.ToString();
        });
        unlockItem.transform.SetParent(_ContentStorage);
        // SetParent keeps world scale by default, which can change localScale between containers,
        // so the scale is reset to match the other storage rows.
        unlockItem.transform.localScale = Vector3.one;
        Debug.Log("TaskUnlockAcc==="+ unlockItem.GetID());
        _ShopDatas.Remove(unlockItem);
        _StorageDatas.Add(unlockItem);
        unlockItem.SetStateId(AccessStateEnums.StateId.Recover);
        PlayerData.SaveItemShopAccessory(unlockItem.GetID(), (int)AccessStateEnums.StateId.Recover);
        SortAction();
        UpdateSize();
    }
    public void IsStorageEmpty()
    {
        _TransEmptyNotice.gameObject.SetActive(_StorageDatas.Count == 0);
    }
    /// <summary>
    /// Redraws only the shop items' state and text, e.g. after the fish count changes; storage
    /// items are left as they are.
    /// </summary>
    public void UpdateFish()
    {
        _ShopDatas.ForEach((ShopAccessoryItem item) => {
            item.UpdateState();
            item.SetActionText();
        });
    }

}
