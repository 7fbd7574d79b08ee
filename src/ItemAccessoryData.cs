using UnityEngine;

/// <summary>
/// One accessory of the accessory shop. size is "W*H" in grid cells (1..3 each); a VIP item
/// (type1 VIP1) has scene 3 in the data and may be put in any room.
/// </summary>
public class ItemAccessoryData : ScriptableObject
{
    public string ID;
    public string aname;
    public string image;
    public string size;
    public int scene;
    public AccessoryEnums.AccessoryTypeId type;
    public AccessoryEnums.VipId type1;
    public float value;
    public double buy_value;
    public int buy_value_unit;
    public AccessoryEnums.BuyResourceId buy_resource;

    public bool IsVip()
    {
        return type1 == AccessoryEnums.VipId.VIP1;
    }
}
