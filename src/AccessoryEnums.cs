public static class AccessoryEnums
{
    public enum AccessoryTypeId
    {
        None,
        Gain,
        OfflinePeriod,
        Discount,
        DropTime,
    }

    public enum VipId
    {
        NonVip,
        VIP1,
    }

    public enum BuyResourceId
    {
        Coins,
        Fish,
        Quests,
    }
}
