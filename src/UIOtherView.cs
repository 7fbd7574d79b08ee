/*
 * Shows one equipment ability offer and lets the player buy it. Chained setters fill in the icon,
 * currency, level, price and ability. UpdateView then switches between the owned and buy panels
 * using EquipmentManager's bought and unlocked checks, and writes the ability description.
 * OnBuyOther charges coins for Cash offers, or nothing for Ads offers, and OnBuyCompleted records
 * the ability and posts refresh events.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOtherView : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Image _IconItem;
    [Header("References")]
    [SerializeField] private Image _IconBuy;

    [SerializeField] private Text _TextName;

    [SerializeField] private Text _TextPrices;
    [SerializeField] private Text _TextDescriptions;

    [Header("References")]
    [SerializeField] private Button _BuyButton;

    [Header("Data")]
    [SerializeField] private CurrencyImage _CurrencyImage;

    [Header("UI")]
    [SerializeField] private Transform _TransformBuyActive;

    [Header("UI")]
    [SerializeField] private Transform _TransformOwnedActive;

    [Header("Language")]
    [SerializeField] private Text _LabelOwned;

    private EquipmentEnums.AbilityId _AbilityId;
    private CurrencyEnums.CurrencyId _CurrencyId;
    private int _Level;
    /// <summary>
    /// Price value paired with _PriceUnit; the Helper calls always take both, so change them
    /// together.
    /// </summary>
    private float _Prices;
    private int _PriceUnit;
    private float _PercentAbility;

    public int GetLevel()
    {
        return _Level;
    }

    public UIOtherView SetIconItem(Sprite icon)
    {
        _IconItem.sprite = icon;

        return this;
    }

    public UIOtherView SetCurrency(CurrencyEnums.CurrencyId id)
    {
        _CurrencyId = id;
        // Sets the currency icon at once, though UpdateView later replaces it with the lock icon
        // while the offer is not yet unlocked.
        _IconBuy.sprite = _CurrencyImage.GetIconCurrency(id);
        return this;
    }

    public UIOtherView SetLevel(int level)
    {
        _Level = level;

        return this;
    }

    public UIOtherView SetPrices(float prices, int unit)
    {
        _PriceUnit = unit;
        _Prices = prices;
        
        // Both are passed by reference, so FixNumber may rewrite the price and its unit together.
        Helper.FixNumber(ref _Prices, ref _PriceUnit);

        return this;
    }

    public UIOtherView SetName(string names)
    {
        _TextName.text = names;

        return this;
    }

    public UIOtherView SetAbility(EquipmentEnums.AbilityId abilityId)
    {
        _AbilityId = abilityId;

        return this;
    }

    public UIOtherView SetPercentAbility(float percent)
    {
        _PercentAbility = percent;

        return this;
    }

    public UIOtherView SetPosition(Vector3 localPosition)
    {
        transform.localPosition = localPosition;

        return this;
    }

    /// <summary>
    /// The two panel transforms are null-checked, so either may be left unassigned; each is toggled
    /// only when its active state actually differs.
    /// </summary>
    public void UpdateView()
    {
        if (Singleton<EquipmentManager>.Instance.IsBuyCompleted(_AbilityId, _Level))
        {
            if (_TransformOwnedActive != null && !_TransformOwnedActive.gameObject.activeSelf)
            {
                _TransformOwnedActive.gameObject.SetActive(true);
            }

            if (_TransformBuyActive != null && _TransformBuyActive.gameObject.activeSelf)
            {
                _TransformBuyActive.gameObject.SetActive(false);
            }

            RefreshLanguage();
        }
        else
        {
            if (_TransformBuyActive != null && !_TransformBuyActive.gameObject.activeSelf)
            {
                _TransformBuyActive.gameObject.SetActive(true);
            }

            if (_TransformOwnedActive != null && _TransformOwnedActive.gameObject.activeSelf)
            {
                _TransformOwnedActive.gameObject.SetActive(false);
            }

            // Offers not yet unlocked show the lock icon, "????" and a disabled button instead of
            // the price.
            if (!Singleton<EquipmentManager>.Instance.IsUnlockedToBuy(_AbilityId, _Level))
            {
                _IconBuy.sprite = _CurrencyImage.GetIconCurrency(CurrencyEnums.CurrencyId.Lock);
                _BuyButton.interactable = false;
                _TextPrices.text = "????";
            }
            else
            {
                _IconBuy.sprite = _CurrencyImage.GetIconCurrency(_CurrencyId);
                _BuyButton.interactable = true;
                _TextPrices.text = Singleton<ApplicationManager>.Instance.AppendFromUnit(_Prices, _PriceUnit);
            }
        }

        // The ability percentage is a fraction shown as a whole number, e.g. 0.25 becomes "25";
        // abilities other than these two leave the description text unchanged.
        switch (_AbilityId)
        {
            case EquipmentEnums.AbilityId.DiscountBuy:
                _TextDescriptions.text =
                    string.Format(ApplicationLanguage.Text_description_discount_shop, (_PercentAbility * 100f).ToString());
                break;

            case EquipmentEnums.AbilityId.IncreaseEarnCoins:
                _TextDescriptions.text =
                    string.Format(ApplicationLanguage.Text_description_earning_shop, (_PercentAbility * 100f).ToString());
                break;
        }
    }

    /// <summary>
    /// Only Cash and Ads offers do anything. A Cash offer stops without charging when
    /// Helper.IsSmaller reports the coins fall short. An Ads offer completes at once, with no video
    /// shown here.
    /// </summary>
    public void OnBuyOther()
    {
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        switch (_CurrencyId)
        {
            case CurrencyEnums.CurrencyId.Cash:
                if (Helper.IsSmaller(PlayerData.Coins, PlayerData.CoinUnit, _Prices, _PriceUnit))
                {
                    return;
                }

                Helper.MinusValue(PlayerData.Coins, PlayerData.CoinUnit, _Prices, _PriceUnit, out PlayerData.Coins, out PlayerData.CoinUnit);
                PlayerData.SaveCoins();
                OnBuyCompleted();
                ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshUICoins);
                break;
            case CurrencyEnums.CurrencyId.Ads:
                OnBuyCompleted();
                break;
        }
    }

    /// <summary>
    /// Records the ability level in EquipmentManager first, then posts the event that matches the
    /// ability and refreshes the other shop views. Cash purchases also post RefreshUICoins from
    /// OnBuyOther; Ads purchases do not.
    /// </summary>
    private void OnBuyCompleted()
    {
        Singleton<EquipmentManager>.Instance.SetAbility(_AbilityId, _Level);

        switch (_AbilityId)
        {
            case EquipmentEnums.AbilityId.IncreaseEarnCoins:
                ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.UpdateEarningCoins);
                ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshUIEquipments, EquipmentEnums.GetKey(EquipmentEnums.AbilityId.IncreaseEarnCoins));
                break;
            case EquipmentEnums.AbilityId.DiscountBuy:
                ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.UpdateDiscountBuy);
                break;
        }

        Singleton<ShopManager>.Instance.RefreshOtherView();
        ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshUICoca);
    }
    public void RefreshLanguage()
    {
        _LabelOwned.text = ApplicationLanguage.Text_label_owned;
    }
}
