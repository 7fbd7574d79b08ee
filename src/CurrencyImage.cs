/*
 * Gives a currency's buy-button icon or background; both getters share one linear search over the
 * inspector-filled list.
 */
using System;
using UnityEngine;

/// <summary>
/// Buy button icon and background for each currency.
/// </summary>
public class CurrencyImage : ScriptableObject
{
    [SerializeField]
    private CurrencySprites[] _CurrencySprites;

    public Sprite GetIconCurrency(CurrencyEnums.CurrencyId id)
    {
        return Find(id).Icon;
    }

    public Sprite GetbgCurrency(CurrencyEnums.CurrencyId id)
    {
        return Find(id).Bg;
    }

    private CurrencySprites Find(CurrencyEnums.CurrencyId id)
    {
        for (int i = 0; i < _CurrencySprites.Length; i++)
        {
            if (_CurrencySprites[i].Id == id)
            {
                return _CurrencySprites[i];
            }
        }
        // An id with no entry reaches here; the first matching entry wins otherwise.
        return null;
    }

    /// <summary>
    /// Inspector row pairing one currency with its icon and its background sprite.
    /// </summary>
    [Serializable]
    public class CurrencySprites
    {
        public CurrencyEnums.CurrencyId Id;
        public Sprite Icon;
        public Sprite Bg;
    }
}
