/*
 * A shared zero vector; readonly, so no caller can reassign it.
 */
using UnityEngine;

public static class Vector
{
    public static readonly Vector3 Vector3Zero = Vector3.zero;
}
