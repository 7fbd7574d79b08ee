using UnityEngine;

/// <summary>
/// One cat level. The price is a mantissa and a unit (unit n = 1000^n); buy_unlock is the highest
/// level sold for coins once this level is the highest unlocked, drop_level the level of a dropped box.
/// </summary>
public class ItemNodeData : ScriptableObject
{
    public int level;
    public string cname;
    public float initial_coins;
    public int initial_coins_unit;
    public float ratio;
    public int mood;
    public int drop_level;
    public int buy_unlock;
    public int fish_price;
    public CurrencyEnums.CurrencyId CurrencyId;
}
