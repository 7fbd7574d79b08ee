using UnityEngine;

/// <summary>
/// The cat levels, in level order.
/// </summary>
public class ItemNodeGroupData : ScriptableObject
{
    [SerializeField]
    private ItemNodeData[] _ItemNodeDatas;

    public int GetSize()
    {
        return _ItemNodeDatas.Length;
    }

    public ItemNodeData GetDataWithIndex(int index)
    {
        return _ItemNodeDatas[index];
    }

    /// <summary>
    /// A level with no entry (the level 0 seeded on first launch) gives the first entry.
    /// </summary>
    public ItemNodeData GetDataItemWithLevel(int level)
    {
        for (int i = 0; i < _ItemNodeDatas.Length; i++)
        {
            if (_ItemNodeDatas[i].level == level)
            {
                return _ItemNodeDatas[i];
            }
        }
        return _ItemNodeDatas[0];
    }

    /// <summary>
    /// The cat the buy button sells: the highest level sold for coins (buy_unlock) at this
    /// highest unlocked level.
    /// </summary>
    public ItemNodeData GetBuyItemLevel(int unlockedLevel)
    {
        return GetDataItemWithLevel(GetDataItemWithLevel(unlockedLevel).buy_unlock);
    }
}
