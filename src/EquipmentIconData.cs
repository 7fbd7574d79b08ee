/*
 * Maps each equipment ability to its board icon; GetSize and GetId walk the list by index, and
 * GetIcon looks one up by id.
 */
using System;
using UnityEngine;

/// <summary>
/// The multiplier icons shown on the board, one per ability.
/// </summary>
public class EquipmentIconData : ScriptableObject
{
    [SerializeField]
    private EquipmentIcon[] _EquipmentIcons;

    public int GetSize()
    {
        return _EquipmentIcons.Length;
    }

    /// <summary>
    /// The index must be 0 to GetSize() - 1, as on a plain array.
    /// </summary>
    public EquipmentEnums.AbilityId GetId(int index)
    {
        return _EquipmentIcons[index].Id;
    }

    public Sprite GetIcon(EquipmentEnums.AbilityId id)
    {
        for (int i = 0; i < _EquipmentIcons.Length; i++)
        {
            if (_EquipmentIcons[i].Id == id)
            {
                return _EquipmentIcons[i].Icon;
            }
        }
        // An id with no entry returns null; the first match wins.
        return null;
    }

    [Serializable]
    public class EquipmentIcon
    {
        public EquipmentEnums.AbilityId Id;
        public Sprite Icon;
    }
}
