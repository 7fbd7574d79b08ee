/*
 * ScriptableObject asset holding two sprite arrays, ScenceEnbale and ScenceDiable.
 */
using System;
using UnityEngine;

[Serializable]
public class ScenceData : ScriptableObject {
    public Sprite[] ScenceEnbale;
    public Sprite[] ScenceDiable;
}
