/*
 * Data asset holding one VIP tier's numeric settings and description texts, with no behavior of
 * its own.
 */
using UnityEngine;

public class VipItem : ScriptableObject {
	public int ID;
	public int VIP_Point;
	public int Merge_Time;
	public float VIP_Offline;
	public int VIP_Gift;
	public int VIP_Accessory;
	public int VIP_Capacity;
	public string Description;
public int Vip_Total;
	public string AdDescription;
    public int VIP_AD;
    public int AD_Num;
}
