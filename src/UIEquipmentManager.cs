/*
 * Builds the row of equipment multiplier icons and keeps their labels in step with
 * EquipmentManager. Awake creates one icon per icon-data entry, spaces them along x by
 * _OffSetDistance, indexes them by the ability's key string, and then listens for
 * RefreshUIEquipments events that carry such a key. Each label shows the ability's percent plus
 * one, as in "x1.25".
 */
using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.UI;
using static ActionEnums;
using static EquipmentEnums;

public class UIEquipmentManager : Singleton<UIEquipmentManager>
{
    [SerializeField]
    private EquipmentIconData EquipmentIconData;
    [SerializeField]
    private Transform _EquipmentPrefab;
    [SerializeField]
    private Transform _EquipmentTransformGrid;
    [SerializeField]
    private float _OffSetDistance;
    [SerializeField]
    private ParticleSystem FxMultiCoins;
    #region Action Info

    private Action<object> HandleRefreshUIEquipments;
    #endregion
    private readonly Dictionary<string, Transform> _IconTransform = new Dictionary<string, Transform>();
    private CoroutineHandle _HandleMultiReward;
    protected override void Awake()
    {
        base.Awake();
        Init();
        RefreshStatusEquipments();
        RegisterAction();
    }

    protected override void OnDestroy()
    {
        UnRegisterAction();
        base.OnDestroy();
    }

    private void RegisterAction()
    {
        HandleRefreshUIEquipments = (object param) => { OnRefreshUIEquipment((string)param); };
        this.RegisterActionEvent(ActionID.RefreshUIEquipments, HandleRefreshUIEquipments);
    }

    private void UnRegisterAction()
    {
        this.RemoveActionEvent(ActionID.RefreshUIEquipments, HandleRefreshUIEquipments);
    }

    public void RefreshStatusEquipments()
    {
    }
    
    
    public void Init()
    {
        int size = EquipmentIconData.GetSize();
        // Each icon sits _OffSetDistance further along x than the last. For example, a distance of
        // 120 gives x = 0, 120, 240.
        Vector3 iconPosition = Vector.Vector3Zero;
        for (int i = 0; i < size; i++)
        {
            GameObject iconObject = Instantiate(_EquipmentPrefab.gameObject, _EquipmentTransformGrid);
            iconObject.transform.localPosition = iconPosition;
            iconPosition.x += _OffSetDistance;
            AbilityId id = EquipmentIconData.GetId(i);
            // Dictionary.Add throws ArgumentException if two entries produce the same key.
            _IconTransform.Add(GetKey(id), iconObject.transform);
            // Percent 0.25 shows as "x1.25", and percent 0 shows as "x1.00".
            float value = Singleton<EquipmentManager>.Instance.GetPercents(id) + 1;
            Text text = iconObject.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = $"x{(value).ToString("0.00")}";
            }
            Image icon = iconObject.GetComponent<Image>();
            if (icon != null)
            {
                icon.sprite = EquipmentIconData.GetIcon(id);
            }
        }
    }

    public void SetStateEquipmentIcon(AbilityId id, bool state)
    {
        Transform obj = null;
        if (_IconTransform.TryGetValue(GetKey(id), out obj))
        {
            // The icon is toggled only when its active state differs from the one requested.
            if (obj.gameObject.activeSelf != state)
            {
                obj.gameObject.SetActive(state);
            }
        }
    }
    

    public void UpdateStateValueEquipments(string id)
    {
        Transform obj = null;
        // Keys with no icon are ignored.
        if (_IconTransform.TryGetValue(id, out obj))
        {
            AbilityId abilityId = GetId(id);
            float value = Singleton<EquipmentManager>.Instance.GetPercents(abilityId) + 1;
            Text text = obj.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = $"x{(value).ToString("0.00")}";
            }
        }
    }

    #region Callback Actions

    private void OnRefreshUIEquipment(string param)
    {
        // Null or empty event payloads are dropped before any lookup.
        if (string.IsNullOrEmpty(param))
        {
            return;
        }
        UpdateStateValueEquipments(param);
        RefreshStatusEquipments();
    }

    #endregion

    #region Enumerator

    IEnumerator<float> _EnumeratorMultiRewardCoins(float time_waiting)
    {
        // Waits one second longer than the given time before refreshing.
        yield return Timing.WaitForSeconds(time_waiting + 1f);
        RefreshStatusEquipments();
    }
    #endregion
}
