using System;
using UnityEngine;

/// <summary>
/// The shop accessories and the rooms' fixed decorations (no property).
/// </summary>
public class AccessoryGroupData : ScriptableObject
{
    [SerializeField]
    private ItemAccessoryData[] _ItemAccessoryDatas;
    [SerializeField]
    private AccNoroperty[] _ItemsNoProperty;

    public ItemAccessoryData[] LoadItemAccessory()
    {
        return _ItemAccessoryDatas;
    }

    public AccNoroperty[] LoadItemsNoProperty()
    {
        return _ItemsNoProperty;
    }

    /// <summary>
    /// A decoration: size is "WxH", X and Y its default grid cell.
    /// </summary>
    [Serializable]
    public class AccNoroperty
    {
        public string ID;
        public int scenceIndex;
        public string size;
        public int X;
        public int Y;
        public Sprite Icon;
    }
}
