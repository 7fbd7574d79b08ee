/*
 * Keeps the level of each equipment ability and the percent bonus that level grants. Awake builds
 * one entry per AbilityId from 1 to GetLength()-1. Load then reads each level from PlayerPrefs,
 * resolves its percent through the equipment table, and posts the earning and discount update
 * events. SetAbility changes one level and, when the table has data for it, saves the level and
 * posts the earning update. The queries find an ability by linear scan, except MultiRewardCoins,
 * which returns a fixed serialized value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using static ActionEnums;
using static EquipmentEnums;

public class EquipmentManager : Singleton<EquipmentManager>
{
    #region Data Processing

    [Header("Data")]
    [SerializeField]
    private EquipmentGroupData _EquipmentData;

    [SerializeField]

    private EquipmentData _EquipmentMultiRewardCoins;//新增额外加成

    #endregion

    private List<EquipmentProperty> _EquipmentProperties;

    protected override void Awake()
    {
        base.Awake();
        Init();
        Load();
    }

    #region Data Manager

    public void Init()
    {
        _EquipmentProperties = new List<EquipmentProperty>();
        int size = GetLength();
        // The loop starts at 1, so AbilityId 0 gets no entry and its queries fall through to 0 or
        // false.
        for (int i = 1; i < size; i++)
        {
            _EquipmentProperties.Add(new EquipmentProperty()
            {
                id = (AbilityId) i,
                percent = 0f,
                level = 0,
            });
        }
    }
    public void Load()
    {
        for (int i = 0; i < _EquipmentProperties.Count; i++)
        {
            // A missing key gives level 0.
            _EquipmentProperties[i].level = PlayerPrefs.GetInt(GetKey(_EquipmentProperties[i].id), 0);
            
            EquipmentData data = _EquipmentData.GetDataItemWithLevel(_EquipmentProperties[i].level);
            if (data == null)
            {
                _EquipmentProperties[i].percent = 0;
            }
            else
            {
                _EquipmentProperties[i].percent = data.Value;
            }
        }
        this.PostActionEvent(ActionID.UpdateEarningCoins, null);
        this.PostActionEvent(ActionID.UpdateDiscountBuy, null);

    }

    public void Save(AbilityId id, int level)
    {
        PlayerPrefs.SetInt(GetKey(id), level);
    }

    public void SetAbility(AbilityId id, int level)
    {
        for (int i = 0; i < _EquipmentProperties.Count; i++)
        {
            if (_EquipmentProperties[i].id == id)
            {
                _EquipmentProperties[i].level = level;
                EquipmentData data = _EquipmentData.GetDataItemWithLevel(_EquipmentProperties[i].level);
                // With no table data for the level, the new level stays in memory with percent 0
                // but is not saved, and no event is posted.
                if (data == null)
                {
                    _EquipmentProperties[i].percent = 0;
                }
                else
                {
                    _EquipmentProperties[i].percent = data.Value;
                    Save(id, level);
                    this.PostActionEvent(ActionID.UpdateEarningCoins, null);
                    break;
                }
            }
        }
    }

    public float GetPercents(AbilityId id)
    {
        // ReSharper disable once SwitchStatementMissingSomeEnumCasesNoDefault
        switch (id)
        {
            // This ability ignores stored levels and always returns the serialized data's value.
            case AbilityId.MultiRewardCoins:
                //这个特殊，没有等级。只有n个状态。完成这个仍然没有mins。
                return _EquipmentMultiRewardCoins.Value;
        }
        for (int i = 0; i < _EquipmentProperties.Count; i++)
        {
            if (_EquipmentProperties[i].id == id)
            {
                return _EquipmentProperties[i].percent;
            }
        }
        return 0f;
    }

    public bool IsBuyCompleted(AbilityId id, int level)
    {
        for (int i = 0; i < _EquipmentProperties.Count; i++)
        {
            if (_EquipmentProperties[i].id == id)
            {
                // Example: with stored level 3, asking for 3 gives true and asking for 4 gives
                // false.
                return _EquipmentProperties[i].level >= level;
            }
        }
        return false;
    }

    public bool IsUnlockedToBuy(AbilityId id, int level)
    {
        for (int i = 0; i < _EquipmentProperties.Count; i++)
        {
            if (_EquipmentProperties[i].id == id)
            {
                // A level is unlocked when it is at most one above the stored level. With stored
                // level 2, levels up to 3 are unlocked.
                return _EquipmentProperties[i].level + 1 >= level;
            }
        }
        return false;
    }

    #endregion
    #region Class

    [Serializable]
    public class EquipmentProperty
    {
        public AbilityId id;
        public float percent;
        public int level;
    }

    #endregion
}
