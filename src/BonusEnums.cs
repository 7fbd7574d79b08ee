/// <summary>
/// Bonus kinds that BonusData keys icons by; Nothing, value 0, is the default.
/// </summary>
public static class BonusEnums
{
    public enum BonusId
    {
        Nothing,
        RandomBox,
        FreeDiamonds,
        X5RewardCoins,
    }
}
