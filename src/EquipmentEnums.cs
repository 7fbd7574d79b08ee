using System;

public static class EquipmentEnums
{
    // 0 is no ability: EquipmentManager keeps abilities 1..GetLength()-1.
    public enum AbilityId
    {
        None = 0,
        MultiRewardCoins,
        DiscountBuy,
        IncreaseEarnCoins,
    }

    public static int GetLength()
    {
        return Enum.GetValues(typeof(AbilityId)).Length;
    }

    /// <summary>
    /// The ability's PlayerPrefs key and icon key; GetId reads it back.
    /// </summary>
    public static string GetKey(AbilityId id)
    {
        return "Equipment_" + id;
    }

    public static AbilityId GetId(string key)
    {
        return (AbilityId)Enum.Parse(typeof(AbilityId), key.Substring("Equipment_".Length));
    }
}
