/// <summary>
/// Kinds of daily login reward: fish or an accessory.
/// </summary>
public static class DailyEnum
{
    public enum DailyBonusIds
    {
        Fish,
        Accessory,
    }
}
