using UnityEngine;

/// <summary>
/// Ad button sprites for a video ready (Enable) or not (Diable).
/// </summary>
public class AdData : ScriptableObject
{
    public Sprite _AdEnableBg;
    public Sprite _AdDiableBg;
    public Sprite _AdEnableIcon;
    public Sprite _AdDiableIcon;
}
