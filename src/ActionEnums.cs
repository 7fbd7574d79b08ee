/// <summary>
/// Events of the ActionManagerExtension bus.
/// </summary>
public static class ActionEnums
{
    public enum ActionID
    {
        SetStateInteractGame,
        SetStateInteractUI,
        RefreshFishCount,
        BuffTimeUpdate,
        UpdateEarningCoins,
        UpdateDiscountBuy,
        RefreshUIEquipments,
        RefreshUICoins,
        RefreshUICoca,
        RefreshUIDiamonds,
        RefreshLanguage,
        RefreshCatPrice,
    }
}
