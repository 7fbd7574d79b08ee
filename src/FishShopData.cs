using System;
using UnityEngine;

/// <summary>
/// Fish packs in the order of the shop's buttons, with their store ids, and the remove-ads and
/// bargain offer prices (dollars).
/// </summary>
public class FishShopData : ScriptableObject
{
    [SerializeField]
    private FishShopProperty[] _FishShopProperties;
    [SerializeField]
    private float _RemoveAdPrice;
    [SerializeField]
    private float _BargainPrice;

    public FishShopProperty GetFishShopProperty(int index)
    {
        return _FishShopProperties[index];
    }

    public FishShopProperty[] FishsData()
    {
        return _FishShopProperties;
    }

    public float GetRemoveAdPrice()
    {
        return _RemoveAdPrice;
    }

    public float GetBargainPrice()
    {
        return _BargainPrice;
    }

    [Serializable]
    public class FishShopProperty
    {
        public string buyFishId;
        public int FishCount;
        public float FishPrice;
    }
}
