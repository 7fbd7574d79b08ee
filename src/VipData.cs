/*
 * Unity asset that holds an editable array of VipItem entries.
 */
using UnityEngine;

public class VipData : ScriptableObject {
    public VipItem[] vipDatas;
}
