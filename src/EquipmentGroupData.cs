using UnityEngine;

/// <summary>
/// The equipment shop rows, level by level, one row per ability at each level.
/// </summary>
public class EquipmentGroupData : ScriptableObject
{
    [SerializeField]
    private EquipmentData[] _EquipmentDatas;

    public int GetSize()
    {
        return _EquipmentDatas.Length;
    }

    public EquipmentData GetDataWithIndex(int index)
    {
        return _EquipmentDatas[index];
    }

    /// <summary>
    /// The first row of that level, or null (level 0: nothing bought).
    /// </summary>
    public EquipmentData GetDataItemWithLevel(int level)
    {
        for (int i = 0; i < _EquipmentDatas.Length; i++)
        {
            if (_EquipmentDatas[i].Level == level)
            {
                return _EquipmentDatas[i];
            }
        }
        return null;
    }
}
