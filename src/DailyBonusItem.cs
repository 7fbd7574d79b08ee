/*
 * Data asset for one daily reward, holding its ID, reward type and amount or accessory value.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusItem : ScriptableObject
{
    public int ID;
    public DailyEnum.DailyBonusIds Type;
    public int Value;
}
