using UnityEngine;

/// <summary>
/// One level of an equipment ability: its price (mantissa and unit) and its percent (0.1 = 10%).
/// </summary>
public class EquipmentData : ScriptableObject
{
    public EquipmentEnums.AbilityId AbilityId;
    public int Level;
    public string Name;
    public CurrencyEnums.CurrencyId CurrencyId;
    public float Price;
    public int PriceUnit;
    public float Value;
}
