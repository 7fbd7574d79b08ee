/*
 * Looks up bonus icons by id and draws a random bonus id, both from one inspector-filled list.
 */
using System;
using UnityEngine;

/// <summary>
/// The bonuses the bonus icon may offer, with their icons.
/// </summary>
public class BonusData : ScriptableObject
{
    [SerializeField]
    private BonusItem[] _BonusItems;

    public Sprite GetIcon(BonusEnums.BonusId id)
    {
        for (int i = 0; i < _BonusItems.Length; i++)
        {
            if (_BonusItems[i].Id == id)
            {
                return _BonusItems[i].Icon;
            }
        }
        // An id with no entry returns null; with duplicate ids the first match wins.
        return null;
    }

    public BonusEnums.BonusId GetRandomBonus()
    {
        // Integer Random.Range excludes its maximum, so each entry is equally likely.
        return _BonusItems[UnityEngine.Random.Range(0, _BonusItems.Length)].Id;
    }

    [Serializable]
    public class BonusItem
    {
        public BonusEnums.BonusId Id;
        public Sprite Icon;
    }
}
