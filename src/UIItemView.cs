/*
 * Drives one shop entry that sells a level-specific item for coins, fish or a rewarded ad. A
 * caller sets it up through the chained setters, then calls UpdateUI, which picks the locked,
 * buyable or unbuyable visuals and hands off to RefreshNameText and RefreshInteract. SetLevel must
 * come before SetPrices, because the price is scaled by the saved buy count for that level.
 * TouchDown checks funds and grid space, charges the player, may roll an upgrade to a higher
 * level, and otherwise ends in OnBuyCompleted, which places the reward and refreshes the shop. Ad
 * purchases finish later through the WatchAd callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemView : MonoBehaviour
{
    #region Header

    [Header("References")]
    [SerializeField] private Image _IconItem;
    [Header("References")]
    [SerializeField] private Image _IconBuy;
    [Header("References")]
    [SerializeField] private Image _IconBg;
    [Header("References")]
    [SerializeField] private Image _CatUnlock;
    [Header("References")]
    [SerializeField] private Image _DisableMask;
    [Header("References")]
    [SerializeField] private Image _IconProfitBg;
    [Header("References")]
    [SerializeField] private Image _IconProfitMask;
    [Header("References")]
    [SerializeField] private Image _IconProfitLock;
    [Header("References")]
    [SerializeField] private Text _TextName;
    [Header("References")]
    [SerializeField] private Text _TextPrices;
    [Header("References")]
    [SerializeField] private Text _TextDiscount;
    [Header("Data")]
    [SerializeField] private CurrencyImage _CurrencyImage;
    [Header("References")]
    [SerializeField] private Button _BuyButton;
    [Header("Banner")]
    [SerializeField] private Transform _TransformBanner;
    [Header("Banner")]
    [SerializeField] private Transform _TranformDiscount;
    /// <summary>
    /// Holds the enabled and disabled icon and background sprites that are swapped in depending on
    /// whether a reward video is loaded.
    /// </summary>
    [SerializeField] private AdData adData; 
    [Header("Language")]
    [SerializeField] private Text _LabelSpeed;
    [Header("Language")]
    [SerializeField] private Text _LabelEarning;
    #endregion

    #region Value

    private int _Level;
    /// <summary>
    /// Price value paired with _PriceUnit; every Helper comparison, subtraction and FixUnit call
    /// takes the two together, so they must be changed as a pair.
    /// </summary>
    private double _Prices;
    private int _PriceUnit;
    private string _Name;
    private float _PriceCoefficient;
    private float _Discount;
    private int _FishPrice;
    private bool _IsUnlock;
    private bool _IsCanBuy;
    private int _NumberTimeBuy;
    private CurrencyEnums.CurrencyId _CurrencyId;
    private int _UpgradeLevel;
    /// <summary>
    /// Result of the upgrade roll made on each TouchDown; it is rolled before the grid-space check,
    /// so a tap that is then rejected still overwrites it.
    /// </summary>
    private bool isUpdateGrade;

    #endregion

    #region Public
    public int GetLevel()
    {
        return _Level;
    }

    /// <summary>
    /// Hides the disable mask and the discount badge first, so every call starts from the same
    /// state whatever the previous call showed.
    /// </summary>
    public void UpdateUI(bool isUnlock, bool isCanBuy)
    {
        _IsUnlock = isUnlock;
        _IsCanBuy = isCanBuy;
        _IconBg.sprite = _CurrencyImage.GetbgCurrency(_CurrencyId);
        _DisableMask.gameObject.SetActive(false);
        _TranformDiscount.gameObject.SetActive(false);
        // Locked items show a dimmed silhouette with the name and price hidden, then return early.
        // This skips RefreshNameText and RefreshInteract, so the "????" and the disabled button
        // are not overwritten.
        if (!_IsUnlock)
        {
            _IconItem.color = new Color(0f, 0f, 0f, 0.3f);
            _TextName.text = "????";
            _TextPrices.text = string.Empty;
            _TextPrices.color = Color.white;
            _BuyButton.interactable = false;

            _IconBuy.gameObject.SetActive(false);
            if (_TransformBanner.gameObject.activeSelf)
            {
                _TransformBanner.gameObject.SetActive(false);
            }

            if (_CatUnlock.gameObject.activeSelf != true)
            {
                _CatUnlock.gameObject.SetActive(true);
            }

            HideProfit();
            RefreshLanguage();
            return;
        }

        _IconItem.color = Color.white;
        _TextName.text = _Name;

        if (_IsCanBuy)
        {
            _IconBuy.gameObject.SetActive(true);
            _CatUnlock.gameObject.SetActive(false);
            _TextPrices.text = Singleton<ApplicationManager>.Instance.AppendDoubleFromUnit(_Prices, _PriceUnit);
            _IconBuy.sprite = _CurrencyImage.GetIconCurrency(_CurrencyId);
            // Discount is a fraction, so 0.25 is shown as "25%".
            if (_Discount>0)
            {
                _TextDiscount.text = $"{_Discount * 100}%";
                _TranformDiscount.gameObject.SetActive(true);
            }
            else
            {
                _TranformDiscount.gameObject.SetActive(false);
            }
            ShowProfit();
            
        }
        else
        {
            _TextPrices.text = string.Empty;
            _IconBuy.gameObject.SetActive(false);
            _IconBuy.sprite = _CurrencyImage.GetIconCurrency(_CurrencyId);
            _CatUnlock.gameObject.SetActive(false);
            
            // Fish-priced items that cannot be bought still show their currency icon and profit
            // bar under the disable mask; any other currency falls back to the unlock icon with
            // the profit bar hidden.
            if (_CurrencyId == CurrencyEnums.CurrencyId.Fish2 || _CurrencyId == CurrencyEnums.CurrencyId.Fish3)
            {
                _IconBuy.gameObject.SetActive(true);
                _DisableMask.gameObject.SetActive(true);
                ShowProfit();
            }
            else
            {
                _CatUnlock.gameObject.SetActive(true);
                HideProfit();
            }
        }

        // RefreshInteract runs after this and sets interactable again per currency, so Cash, Ads
        // and Fish items end up enabled whatever isCanBuy was.
        _BuyButton.interactable = _IsCanBuy;
        RefreshNameText();
        RefreshInteract();
        RefreshLanguage();
    }

    /// <summary>
    /// Replaces the formatted price with a label for the currency: Ads show "FREE" and fish items
    /// show the fish count, e.g. a _FishPrice of 5 gives "x5". Other currencies keep the text
    /// UpdateUI set.
    /// </summary>
    public void RefreshNameText()
    {
        switch (_CurrencyId)
        {
            case CurrencyEnums.CurrencyId.Ads:
                _TextPrices.text = "FREE";
                break;
            case CurrencyEnums.CurrencyId.Fish2:
                _TextPrices.text = "x" + _FishPrice;
                break;
            case CurrencyEnums.CurrencyId.Fish3:
                _TextPrices.text = "x" + _FishPrice;
                break;
        }
    }
    
    /// <summary>
    /// Keeps the button clickable for paying currencies and uses the disable mask to show whether
    /// the player can afford the item. A tap on an item the player can't afford still reaches
    /// TouchDown, which then routes to NeedCoins or NeedFish.
    /// </summary>
    public void RefreshInteract()
    {
        switch (_CurrencyId)
        {
            case CurrencyEnums.CurrencyId.Cash:

                _BuyButton.interactable = true;
                // Shows the mask when the player's coin pair fails Helper.IsEqualOrSmaller against
                // the price pair, the same test TouchDown uses before charging.
                _DisableMask.gameObject.SetActive(!Helper.IsEqualOrSmaller(PlayerData.Coins, PlayerData.CoinUnit, _Prices, _PriceUnit));
                break;
            case CurrencyEnums.CurrencyId.Ads:

                _BuyButton.interactable = true;
                _DisableMask.gameObject.SetActive(!_BuyButton.interactable);
                break;
            case CurrencyEnums.CurrencyId.Fish2:
                _BuyButton.interactable = true;
                _DisableMask.gameObject.SetActive(PlayerData.FishBuff < _FishPrice);
                break;
            case CurrencyEnums.CurrencyId.Fish3:
                _BuyButton.interactable = true;
                _DisableMask.gameObject.SetActive(PlayerData.FishBuff < _FishPrice);
                break;
            case CurrencyEnums.CurrencyId.Lock:

                _BuyButton.interactable = false;
                break;
        }
    }
    
    public void RefreshLanguage()
    {
    }

    public UIItemView SetIconItem(Sprite icon)
    {
        _IconItem.sprite = icon;

        return this;
    }

    public UIItemView SetIconUnlock(Sprite catUnlock)
    {
        _CatUnlock.sprite = catUnlock;

        return this;
    }

    public UIItemView SetLevel(int level)
    {
        _Level = level;

        return this;
    }

    /// <summary>
    /// Applies the discount once, then multiplies by the coefficient once per saved purchase of
    /// this level. Example: price 100, discount 0.2, coefficient 1.5 and two earlier purchases give
    /// 80, then 120, then 180.
    /// </summary>
    public UIItemView SetPrices(double prices, int unit, float coefficient, float discount)
    {
        _NumberTimeBuy = PlayerData.LoadBuyTimes(_Level);
        _PriceCoefficient = coefficient;
        _Discount = discount;
        _Prices = prices - prices * discount;
        _PriceUnit = unit;
        for (int i = _NumberTimeBuy, j = 0; j < i; j++)
        {
           _Prices *= _PriceCoefficient;
        }
        
        Helper.FixUnit(ref _Prices, ref _PriceUnit);

        return this;
    }

    public UIItemView SetName(string names)
    {
        _Name = names;

        return this;
    }

    public UIItemView SetFishPrice(int fishPrice)
    {
        _FishPrice = fishPrice;

        return this;
    }

    public UIItemView SetPosition(Vector3 localPosition)
    {
        transform.localPosition = localPosition;

        return this;
    }
    
    public UIItemView SetCurrency(CurrencyEnums.CurrencyId id)
    {
        _CurrencyId = id;
        return this;
    }
    
    /// <summary>
    /// Toggles the lock and bar objects only when the lock is currently visible, then sets the bar
    /// fill to the level out of 30, so level 15 fills half the bar.
    /// </summary>
    public void ShowProfit()
    {
        if (_IconProfitLock.gameObject.activeSelf)
        {
            _IconProfitLock.gameObject.SetActive(false);
            _IconProfitBg.gameObject.SetActive(true);
            _IconProfitMask.gameObject.SetActive(true);
        }
        _IconProfitMask.fillAmount = _Level / 30f;
    }

    /// <summary>
    /// Mirror of ShowProfit: swaps to the lock only if it is not already shown, and leaves the fill
    /// amount as it was.
    /// </summary>
    public void HideProfit()
    {
        if (!_IconProfitLock.gameObject.activeSelf)
        {
            _IconProfitLock.gameObject.SetActive(true);
            _IconProfitBg.gameObject.SetActive(false);
            _IconProfitMask.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Callback

    /// <summary>
    /// The funds check comes before the grid check, so a shortage opens the coin or fish prompt. No
    /// currency is spent until IsFreeIndexGrid confirms there is room for the item.
    /// </summary>
    public void TouchDown()
    {
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        if (Singleton<ApplicationManager>.Instance.IsUpShop)
        {
            return;
        }
        if (_CurrencyId == CurrencyEnums.CurrencyId.Cash)
        {
            if (!Helper.IsEqualOrSmaller(PlayerData.Coins, PlayerData.CoinUnit, _Prices, _PriceUnit))    
            {
                Singleton<UIGameManager>.Instance.NeedCoins();
                return;
            }
        }
        else if(_CurrencyId == CurrencyEnums.CurrencyId.Fish2 || _CurrencyId == CurrencyEnums.CurrencyId.Fish3)
        {
            if (PlayerData.FishBuff < _FishPrice)
            {
                Singleton<UIGameManager>.Instance.NeedFish(false);
                return;
            }
        }
        int maxSeeLevel = Singleton<ShopManager>.InstanceAwake().GetMaxSeeDetail();
        // An upgrade is only possible when a higher level than this one has been seen, and it is
        // taken with probability ConfigData.Upgrade_Chance.
        isUpdateGrade = Random.Range(0f, 1f) <= ConfigData.Upgrade_Chance && maxSeeLevel - _Level > 0;
        if (!Singleton<GameManager>.Instance.IsFreeIndexGrid(_Level))
        {
            Singleton<ApplicationManager>.Instance.AlertNoMorePark();
            return;
        }
        switch (_CurrencyId)
        {
            // Ad purchases stop here; WatchAd delivers the reward once the video callback fires,
            // so the upgrade logic below never applies to them.
            case CurrencyEnums.CurrencyId.Ads:
                SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
                LoadRewardAd();
                UnityCallAndroid.instance.StatisticsAccumulateEvent("Shop_AD_Event", 
                    "Level", PlayerData.LastLevelUnlocked + string.Empty);
                return;
            case CurrencyEnums.CurrencyId.Cash:
                if (Helper.IsSmaller(PlayerData.Coins, PlayerData.CoinUnit, _Prices, _PriceUnit))
                {
                    return;
                }

                Helper.MinusValue(PlayerData.Coins, PlayerData.CoinUnit, _Prices, _PriceUnit, out PlayerData.Coins, out PlayerData.CoinUnit);

                PlayerData.SaveCoins();
                OnIncreaseNumberTimeBuy();
                PlayerData._BuyCatsTimes++;
                PlayerData.SaveBuyCat();
                Singleton<TaskManager>.Instance.RefreshTaskState();
                SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.Shop);
                break;
            // Fish purchases spend FishBuff, raise this item's fish price by one, and post
            // RefreshFishCount so other views pick up the new balance.
            case CurrencyEnums.CurrencyId.Fish2:
                PlayerData.FishBuff -= _FishPrice;
                OnIncreaseFishPrice();
                ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshFishCount);
                SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);

                UnityCallAndroid.instance.StatisticsAccumulateEvent("Fish_Buy_Event",
                    "Level", GetLevel() + string.Empty);
                PlayerData._BuyCatsTimes++;
                PlayerData.SaveBuyCat();
                Singleton<TaskManager>.Instance.RefreshTaskState();
                UnityCallAndroid.instance.Buy("Shop",1,_FishPrice);
                break;
            case CurrencyEnums.CurrencyId.Fish3:
                PlayerData.FishBuff -= _FishPrice;
                OnIncreaseFishPrice();
                ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshFishCount);
                SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);

                UnityCallAndroid.instance.StatisticsAccumulateEvent("Fish_Buy_Event",
                    "Level", GetLevel() + string.Empty);
                PlayerData._BuyCatsTimes++;
                PlayerData.SaveBuyCat();
                Singleton<TaskManager>.Instance.RefreshTaskState();
                UnityCallAndroid.instance.Buy("Shop",1,_FishPrice);
                break;
        }

        if (isUpdateGrade)
        {
            int levelUpgrade = 0;
            // An item one level below the highest seen always upgrades to that level. Further
            // below, 20% of rolls go to the highest seen and 80% to one under it. Example: highest
            // 10 and level 7 gives 10 when the roll is at most 0.2, else 9.
            if (maxSeeLevel-_Level==1)
            {
                levelUpgrade=maxSeeLevel;
            }
            else if(maxSeeLevel - _Level > 1)
            {
                float r= Random.Range(0f, 1f);
                 if(r <= 0.2f)
                {
                    levelUpgrade=maxSeeLevel;
                }
                else
                {
                    levelUpgrade = maxSeeLevel-1; 
                }
            }
            // The upgrade is granted only when the target level has grid space; otherwise the
            // purchase falls back to a normal reward at the bought level. On the upgrade path
            // OnBuyCompleted is not called here.
            if (Singleton<GameManager>.Instance.IsFreeIndexGrid(levelUpgrade))
            {
                Singleton<Upgrademanager>.InstanceAwake().UpgradeItemLevel(_Level, levelUpgrade);
                Singleton<Upgrademanager>.InstanceAwake().EnableHud();

            }
            else
            {
                _UpgradeLevel = _Level;
                OnBuyCompleted();
            }
        }
        else
        {
            if (_CurrencyId == CurrencyEnums.CurrencyId.Ads) { return; }
            _UpgradeLevel = _Level;
            OnBuyCompleted();
        }
    }
    public void OpenFishShop()
    {
       Singleton<UIGameManager>.Instance.OpenFishShop();
    }
    
    #endregion

    #region Core

    /// <summary>
    /// Fish-priced purchases get a random yellow reward and all others a box reward, both at
    /// _UpgradeLevel. Then the coin text and every shop entry's interact state are refreshed.
    /// </summary>
    private void OnBuyCompleted()
    {
        if (_CurrencyId == CurrencyEnums.CurrencyId.Fish2
            || _CurrencyId == CurrencyEnums.CurrencyId.Fish3)
        {
            Singleton<GameManager>.Instance.SetRandomYellowReward(_UpgradeLevel);
        }
        else
        {
            Singleton<GameManager>.Instance.SetBoxReward(_UpgradeLevel);
        }
        Debug.Log ("OnBuyCompletedSetBoxReward");
        Singleton<UIGameManager>.Instance.UpdateTextCoins();
        Singleton<ShopManager>.Instance.RefreshInteractItemView();
    }

    private void OnBuyRewardBoxCompleted()
    {
        Debug.Log("WatchAd_UpgradeLevel OnBuyRewardBoxCompleted");
        Singleton<GameManager>.Instance.SetRandomYellowReward(_UpgradeLevel);
        Singleton<UIGameManager>.Instance.UpdateTextCoins();
        Singleton<ShopManager>.Instance.RefreshInteractItemView();
    }

    /// <summary>
    /// Advances the in-memory price by one coefficient step, in line with the buy count saved next,
    /// then redraws the entry as unlocked and buyable.
    /// </summary>
    private void OnIncreaseNumberTimeBuy()
    {
        _Prices = _Prices * _PriceCoefficient;
        
        Helper.FixUnit(ref _Prices, ref _PriceUnit);
        
        PlayerData.SaveAddBuyTimes(_Level);
        ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshCatPrice);
        UpdateUI(true, true);

    }

    /// <summary>
    /// Saves the new fish price for this level and redraws through the unbuyable branch, where fish
    /// items keep their icon and RefreshInteract sets the mask from FishBuff.
    /// </summary>
    private void OnIncreaseFishPrice()
    {
        _FishPrice++;
        PlayerData.SaveFishPrice(_Level, _FishPrice);
        UpdateUI(true, false);
    }
    public void LoadRewardAd()
    {// dieu Kien xem quang cao
        // Clears rewardIsLoad after starting a video. RefreshAd below then asks for a new load,
        // and its result decides the final sprites, overriding the disabled ones set here.
        if (UnityCallAndroid.instance.rewardIsLoad)
        {
            AdsManager.ExecuteVideoAds(this, WatchAd);// xem quang cao
            _IconBuy.sprite = adData._AdDiableIcon;
            _IconBg.sprite = adData._AdDiableBg;
            UnityCallAndroid.instance.rewardIsLoad = false;
        }
        else
        {
            Singleton<ApplicationManager>.Instance.AlertAdIsLoading(); //Alert : dang tai vui long cho

        }
        RefreshAd();
    }

    private void RefreshAd()
    {
        UnityCallAndroid.instance.UnityRewardVideoIsLoad();
        if (UnityCallAndroid.instance.rewardIsLoad)
        {
            _IconBuy.sprite = adData._AdEnableIcon;
            _IconBg.sprite = adData._AdEnableBg;
        }
        else
        {
            _IconBuy.sprite = adData._AdDiableIcon;
            _IconBg.sprite = adData._AdDiableBg;
        }
    }

    /// <summary>
    /// Callback from the reward video; ad rewards always go through OnBuyRewardBoxCompleted at the
    /// item's own level, with no upgrade roll.
    /// </summary>
    public void WatchAd()
    {
        Debug.Log("WatchAd_UpgradeLevel" + _Level);
        _UpgradeLevel = _Level;
        OnBuyRewardBoxCompleted();
        Singleton<ShopManager>.Instance.RefreshItemView();
    }

    #endregion
}
