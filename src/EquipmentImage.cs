using System;
using UnityEngine;

/// <summary>
/// Equipment shop sprites by ability and level (index level - 1, the last one past the end).
/// </summary>
public class EquipmentImage : ScriptableObject
{
    [SerializeField]
    private AbilitySprites[] _AbilitySprites;

    public Sprite GetSpriteWithAbility(EquipmentEnums.AbilityId id, int level)
    {
        for (int i = 0; i < _AbilitySprites.Length; i++)
        {
            if (_AbilitySprites[i].Id == id)
            {
                Sprite[] sprites = _AbilitySprites[i].Sprites;
                return sprites[Mathf.Clamp(level - 1, 0, sprites.Length - 1)];
            }
        }
        return null;
    }

    [Serializable]
    public class AbilitySprites
    {
        public EquipmentEnums.AbilityId Id;
        public Sprite[] Sprites;
    }
}
