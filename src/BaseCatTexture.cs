using UnityEngine;

/// <summary>
/// An asset the scene holds but no code reads.
/// </summary>
public class BaseCatTexture : ScriptableObject
{
}
