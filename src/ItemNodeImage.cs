using UnityEngine;

/// <summary>
/// Cat sprites by level (index level - 1); a level past either end gives the nearest sprite.
/// </summary>
public class ItemNodeImage : ScriptableObject
{
    [SerializeField]
    private Sprite[] _Sprites;
    [SerializeField]
    private Sprite[] _BuySprites;

    public Sprite GetSpriteWithLevel(int level)
    {
        return _Sprites[Mathf.Clamp(level - 1, 0, _Sprites.Length - 1)];
    }

    public Sprite GetSpriteBuyWithLevel(int level)
    {
        return _BuySprites[Mathf.Clamp(level - 1, 0, _BuySprites.Length - 1)];
    }
}
