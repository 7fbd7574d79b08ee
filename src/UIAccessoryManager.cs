/*
 * Controls accessory edit mode and the property summary texts. SetEditState toggles the placement
 * grid and tells UIGameManager about the change. SaveAccessory leaves edit mode, marks every
 * accessory as not editing and saves them, unless the current scene already holds too many.
 * UpdatePropertyState writes each property as current/max and passes buff time and drop time on to
 * UIGameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAccessoryManager : Singleton<UIAccessoryManager>
{
    
    public GameObject GridObj;
    private bool isEditState;
    [SerializeField]
    private Text    _TextBuffTime;
    [SerializeField]
    private Text    _TextOfflineTime;
    [SerializeField]
    private Text    _TextDiscount;
    [SerializeField]
    private Text    _TextDropTime;

    void Start()
    {
    }

    void Update()
    {
        
    }

    public void SetEditState(bool isEdit)
    {
        // Repeating the same value does nothing, so the grid and game UI update only on an actual
        // change; UpdateGridState can be called directly to apply the state again.
        if(isEdit == isEditState)
        {
            return;
        }
        isEditState =   isEdit;
        UpdateGridState();
    }

    public void UpdateGridState()
    {
        GridObj.SetActive(isEditState);
        Singleton<UIGameManager>.InstanceAwake().ChangeEditState(isEditState);
    }

    public void SaveAccessory()
    {
        //1) 保存物品坐标到数据库
        //2) 设置编辑状态为否
        if(Singleton<AccessoryManager>.InstanceAwake().IsOutofMaxAccessoryValue(Singleton<AccessoryManager>.InstanceAwake().GetCurrentScene()))
        {
            // When the scene is over its limit, the player stays in edit mode and nothing is
            // saved.
            Singleton<ApplicationManager>.InstanceAwake().AlertScenceIsFull();
            return;
        }
        SetEditState(false);
        Singleton<AccessoryManager>.InstanceAwake().SetAllDontEdit();
        Singleton<AccessoryManager>.InstanceAwake().SaveAllData();
    }

    public void UpdatePropertyState(float bufftime, float buffTimeMax, float offline, float offlineMax, float discount, float DiscountMax, float dropTime, float MaxDropTime)
    {
        _TextBuffTime.text      =   bufftime + "/" + buffTimeMax;
        _TextOfflineTime.text   =   offline + "/" + offlineMax;
        // Only the discount uses the "F" format, which gives two decimals, so 0.5 shows as 0.50.
        // The other values use float's default text, so 1.5 and 3 show as 1.5/3.
        _TextDiscount.text      =   string.Format("{0:F}",discount) + "/" + DiscountMax;
        _TextDropTime.text      =   dropTime + "/" + MaxDropTime;


        Singleton<UIGameManager>.InstanceAwake().UpdateBufftimeMulti(bufftime);
        Singleton<UIGameManager>.InstanceAwake().UpdateDropReduceTime(dropTime);
    }

    public bool GetEditState()
    {
        return isEditState;
    }

}
