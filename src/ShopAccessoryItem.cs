/*
 * One entry in the accessory shop list. SetItemAccessory fills in the name, background, property
 * text and icon from the item data, then builds the action area from the current state. In the
 * Start state it shows a price styled for coins, fish or quests and checks whether the player can
 * afford it. Other states show a storage button labelled RECOVER or PUT. PurchaseAction and
 * PutAction pass the work to ShopAccessoryManager or show a shortage alert. _CanBuy, set by
 * UpdateState, decides whether a purchase goes through.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopAccessoryItem : MonoBehaviour
{
    public AccessStateEnums.StateId _StateId;
    public ItemAccessoryData    _itemData;
    public Transform            _FxShopAccessory;
    public Image                _ImageIcon;
    public Text                 _Name;
    public Image                ItemBg;
    public Text                 _Property;
    public Image                _ImageBg;
    public Image                _Mask;
    //-----------Action State
    public Image                _ImageResourceIcon;
    public Text                 _TextData;
    public Text                 _TextPropertyAction;
    public Image                _ImgProppertyIcon;
    public Image                _PropertyActionBg;
    public GameObject           _PurchasedObj;
    public GameObject           _StorageObj;
    public Sprite               _yellowSp;
    public Sprite               _PinkSp;
    public Sprite               _GreenSp;
    public Sprite               _BlueSp;
    public Sprite               Scence1Bg;
    public Sprite               _Scence2Bg;
    public Sprite               _Scence3Bg;
    public Sprite               _scenceVip;

    public Sprite               _CoinSp;
    public Sprite               _FishSp;

    public Sprite               _DicountIcon;
    public Sprite               _buffTimeMulIcon;
    public Sprite               _offlineAddIcon;
    public Sprite               _dropTimeReduceIcon;
    /// <summary>
    /// Written only by UpdateState, so it is false until the price has been checked and stays false
    /// for items priced in anything but coins or fish.
    /// </summary>
    public bool                 _CanBuy;

    /// <summary>
    /// SetActionText reads _StateId, so SetStateId has to run before this call for the action area
    /// to match the item's state.
    /// </summary>
    public void SetItemAccessory(ItemAccessoryData itemData)
    {
        _itemData           =   itemData;
        _Name.text          =   _itemData.aname;
        SetBg();
        SetPropertyDis();
        
        _ImageIcon.sprite   =   Resources.Load<Sprite>(_itemData.image);
        SetActionText();
        
        if(_itemData.IsVip())
        {
                // This class only switches the VIP effect on and never off, so an entry keeps it
                // once it has been shown.
                _FxShopAccessory.gameObject.SetActive(true);        
        }
    }

    public void SetStateId(AccessStateEnums.StateId stateId)
    {
        _StateId    =   stateId;
    }

    public void SetPropertyDis()
    {
        if(_itemData.type == AccessoryEnums.AccessoryTypeId.Gain)
        {
            // Gain values are fractions shown as percentages: a value of 0.25 shows as "+ 25%".
            // Any type other than these four leaves the text and icon unchanged.
            _Property.text      =   "GAIN \n + " + _itemData.value * 100 + "%";
            _ImgProppertyIcon.sprite    =  _buffTimeMulIcon;
        }
        else if(_itemData.type == AccessoryEnums.AccessoryTypeId.OfflinePeriod)
        {
            // Offline period is shown in hours, so a value of 2 reads "+2H".
            _Property.text      =   "OFFLINE PERIOD\n +" + _itemData.value + "H";
            _ImgProppertyIcon.sprite    =   _offlineAddIcon;
        }
        else if(_itemData.type == AccessoryEnums.AccessoryTypeId.Discount)
        {
            _Property.text      =   "DISCOUNT\n - " + _itemData.value;
            _ImgProppertyIcon.sprite    =   _DicountIcon;
        }
        else if(_itemData.type == AccessoryEnums.AccessoryTypeId.DropTime)
        {
            _Property.text      =   "DROP TIME\n - " + _itemData.value;
            _ImgProppertyIcon.sprite    =  _dropTimeReduceIcon;
        }
    }

    public void SetActionText()
    {
        // Start means not yet bought: the purchase block shows and the storage block is hidden.
        if(_StateId == AccessStateEnums.StateId.Start)
        {
            _PurchasedObj.SetActive(true);
            _StorageObj.SetActive(false);

            if(_itemData.buy_resource == AccessoryEnums.BuyResourceId.Coins)
            {
                _ImageBg.sprite                 =   _GreenSp;
                _ImageResourceIcon.gameObject.SetActive(true);
                _ImageResourceIcon.sprite       =   _CoinSp;
                // Coin prices are a value plus a unit that ApplicationManager formats together;
                // fish prices below print the raw value.
                _TextData.text                  =   Singleton<ApplicationManager>.Instance.AppendDoubleFromUnit(_itemData.buy_value, _itemData.buy_value_unit);
                UpdateState();
            }
            else if(_itemData.buy_resource == AccessoryEnums.BuyResourceId.Fish)
            {
                _ImageBg.sprite                 =   _BlueSp;
                _ImageResourceIcon.gameObject.SetActive(true);
                _ImageResourceIcon.sprite       =   _FishSp;
                _TextData.text                  =   _itemData.buy_value.ToString();
                UpdateState();
            }
            else if(_itemData.buy_resource == AccessoryEnums.BuyResourceId.Quests)
            {
                _ImageBg.sprite                 =   _PinkSp;
                _ImageResourceIcon.gameObject.SetActive(false);
                _TextData.text                  =   "Quests";
                // With the resource icon hidden, the text moves to its parent's horizontal origin
                // and keeps its vertical position.
                _TextData.transform.localPosition = new Vector3(0, _TextData.transform.localPosition.y, 0);
                UpdateState();

            }
        }
        else
        {
            _StorageObj.SetActive(true);
            _PurchasedObj.SetActive(false);
            
            // States other than PutToScence and Recover show the storage block but leave its text
            // and background as they were.
            if(_StateId == AccessStateEnums.StateId.PutToScence)
            {
                _TextPropertyAction.text           =  "RECOVER";
                _PropertyActionBg.sprite           =    _yellowSp;
            }
            else if(_StateId == AccessStateEnums.StateId.Recover)
            {
                _TextPropertyAction.text           =  "PUT";
                _PropertyActionBg.sprite           =    _GreenSp;
            }
        }
    }

    public void UpdateState()
    {
        if(_itemData.buy_resource == AccessoryEnums.BuyResourceId.Coins)
        {
            // Coins are compared as value-and-unit pairs through Helper.IsSmaller; the mask covers
            // the entry while the player has less than the price.
            if(Helper.IsSmaller(PlayerData.Coins, PlayerData.CoinUnit, _itemData.buy_value, _itemData.buy_value_unit))
            {
                _Mask.gameObject.SetActive(true);
                _CanBuy                     =   false;
            }
            else
            {
                _Mask.gameObject.SetActive(false);
                _CanBuy                     =   true;
            }
        }
        else if(_itemData.buy_resource == AccessoryEnums.BuyResourceId.Fish)
        {
            // Fish has no unit and uses a plain comparison, so having exactly the price is enough
            // to buy.
            if(PlayerData.FishBuff >= _itemData.buy_value)
            {
                _Mask.gameObject.SetActive(false);
                _CanBuy                     =   true;
            }
            else
            {
                _Mask.gameObject.SetActive(true);
                _CanBuy                     =   false;
            }
        }
        else
        {
            // Quest-priced and any other items never become buyable here, and their mask is left
            // as it was.
            _CanBuy             =   false;
        }
    }

    public void SetBg()
    {

        // Scenes 0 to 2 each get their own background; any other scene value, negatives included,
        // gets the VIP background.
        if(_itemData.scene == 0)
        {
            ItemBg.sprite       =   Scence1Bg;
        }
        else if(_itemData.scene == 1)
        {
            ItemBg.sprite       =   _Scence2Bg;
        }
        else if(_itemData.scene == 2)
        {
            ItemBg.sprite       =   _Scence3Bg;
        }
        else
        {
            ItemBg.sprite       =   _scenceVip;
        }
    }

    public void PurchaseAction()
    {
        SoundManagerExtension.PlayAudioSound<ShopAccessoryItem>(this, AudioEnums.SoundId.TapOnButton);
        // A successful purchase is followed at once by placing the item in the scene. Otherwise
        // the alert matches the missing resource. Items priced in anything other than coins or
        // fish always reach the quest alert.
        if(_CanBuy)
        {
            Singleton<ShopAccessoryManager>.InstanceAwake().RealPurchaseAction(_itemData);
            Singleton<ShopAccessoryManager>.InstanceAwake().PutToScene(this);
        }
        else if(_itemData.buy_resource == AccessoryEnums.BuyResourceId.Coins)
        {
            Singleton<UIGameManager>.Instance.NeedCoins();
        }
        else if(_itemData.buy_resource == AccessoryEnums.BuyResourceId.Fish)
        {
            Singleton<UIGameManager>.Instance.NeedFish(false);
        }
        else
        {
            Singleton<ApplicationManager>.Instance.AlertQuest();
        }
        
    }

    public void PutAction()
    {
        SoundManagerExtension.PlayAudioSound<ShopAccessoryItem>(this, AudioEnums.SoundId.TapOnButton);
        // Recover puts the item into the scene and PutToScence recovers it to storage. This method
        // never changes _StateId itself, so the relabel below shows whatever state the managers
        // have set by then.
        if(_StateId == AccessStateEnums.StateId.Recover)
        {
            Singleton<ShopAccessoryManager>.InstanceAwake().PutToScene(this);
        }
        else if(_StateId == AccessStateEnums.StateId.PutToScence)
        {
            Singleton<ShopAccessoryManager>.InstanceAwake().RecoverAction(GetItemAccessoryData());
        }

        SetActionText();        
    }

    public ItemAccessoryData GetItemAccessoryData()
    {
        return _itemData;
    }

    public string GetID()
    {
        return _itemData.ID;
    }
}
