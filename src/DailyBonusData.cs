using UnityEngine;

/// <summary>
/// The login rewards: entries 0..6 for the first week, 7..13 (fish) after it and in place of an
/// accessory already owned.
/// </summary>
public class DailyBonusData : ScriptableObject
{
    public DailyBonusItem[] dailyBonusItems;
}
