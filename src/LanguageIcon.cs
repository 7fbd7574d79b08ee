/*
 * Maps a language id to its flag sprite by a linear search of the pairs serialized in the asset.
 */
using System;
using UnityEngine;

/// <summary>
/// The flag shown for each language.
/// </summary>
public class LanguageIcon : ScriptableObject
{
    [SerializeField]
    private LanguageSprite[] _LanguageSprites;

    public Sprite GetIcon(LanguageEnums.LanguageId id)
    {
        for (int i = 0; i < _LanguageSprites.Length; i++)
        {
            // The first entry with the id wins, so a duplicate id later in the array is never
            // reached.
            if (_LanguageSprites[i].Id == id)
            {
                return _LanguageSprites[i].Icon;
            }
        }
        // An id with no entry gives null.
        return null;
    }

    [Serializable]
    public class LanguageSprite
    {
        public LanguageEnums.LanguageId Id;
        public Sprite Icon;
    }
}
