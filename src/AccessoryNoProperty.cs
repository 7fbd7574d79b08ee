/*
 * Plain data record for a placed item that has no shop data: its size text, a scene index and an
 * ID.
 */
using UnityEngine;

public class AccessoryNoProperty
{
    public string _Size;
    public int _IndexScenceIndex;
    public string ID;

}
