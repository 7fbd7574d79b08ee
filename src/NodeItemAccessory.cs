/*
 * Scene-side piece for one placed accessory, backed either by shop data (ItemAccessoryData) or by
 * an AccessoryNoProperty record. Its size text is "W*H" for shop data and "WxH" for the other
 * kind, and it sets the scope circle, footprint scale and button placement. SetX and SetY store
 * grid coordinates and write them to player data under the item's ID at once. The state id picks
 * which save and recover buttons show. The button handlers pass this node back to
 * AccessoryManager.
 */
using UnityEngine;



public class NodeItemAccessory : MonoBehaviour
{

    public PoolEnums.PoolId _PoolId;
    private int             _AId;
    private int             _ScenceIndex;
    private bool            _IsEnable;
    private bool            _IsDrag;
    private ItemAccessoryData _ItemAccData;
    private AccessoryNoProperty _ItemNoProperty;
    private bool            IsContainProperty;

    /// <summary>
    /// Grid cell coordinates; each change through SetX or SetY is written to player data straight
    /// away.
    /// </summary>
    private int             x;
    private int             y;
    [SerializeField]
    private SpriteRenderer  spriteRender;
    [SerializeField]
    private SpriteRenderer  circleRender;
    [SerializeField]
    private GameObject      _EditObj;
    [SerializeField]
    private GameObject      _ScopeObj;
    /// <summary>
    /// Indexed by the larger footprint side minus one, so it needs an entry for every size in use;
    /// a 3-cell side uses circleSp[2].
    /// </summary>
    [SerializeField]
    private Sprite[]        circleSp;
    [SerializeField]
    private Sprite          dangerRender;
    [SerializeField]
    private Sprite          safeRender;
    [SerializeField]
    private Transform       _ScopeTransform;

    [SerializeField]
    private GameObject      _BtnSave;
    [SerializeField]
    private GameObject      _BtnRevcover;
    [SerializeField]
    private GameObject      _Fxaccessory;


    /// <summary>
    /// Set by SetStateId, which also decides which buttons show.
    /// </summary>
    private AccessStateEnums.StateId    _StateId;
    /// <summary>
    /// Starts false, so a first ChangeDangerState(false) returns early and the scope keeps the
    /// sprite it started with.
    /// </summary>
    private bool            _IsDangerState;

    public Vector3          GetPosition()
    {
        return transform.position;
    }

    public NodeItemAccessory SetPosition(Vector3 position)
    {
        transform.position = position;
        return this;
    }

    /// <summary>
    /// Each setter saves the new value together with the current value of the other axis. A
    /// SetX(a).SetY(b) chain therefore writes twice, and the first write pairs the new x with the
    /// old y. Shop items save under GetID and other items under their own record's ID.
    /// </summary>
    public NodeItemAccessory SetX(int x)
    {
        this.x = x;

        if(IsPropertyAccessory())
        {
            PlayerData.SaveItemShopAccessoryPoi(GetID(), GetX(), GetY());
        }
        else
        {
            PlayerData.SaveItemShopAccessoryPoi(_ItemNoProperty.ID, GetX(), GetY());
        }
        return this;
    }

    public NodeItemAccessory SetY(int y)
    {
        this.y = y;
        if(IsPropertyAccessory())
        {
            PlayerData.SaveItemShopAccessoryPoi(GetID(), GetX(), GetY());
        }
        else
        {
            PlayerData.SaveItemShopAccessoryPoi(_ItemNoProperty.ID, GetX(), GetY());
        }
        return this;   
    }

    public int GetX()
    {
        return x;
    }

    public int GetY()
    {
        return y;
    }

    public PoolEnums.PoolId GetPoolId()
    {
        return _PoolId;
    }

    public int GetScenceIndex()
    {
        return _ScenceIndex;
    }

    public NodeItemAccessory SetEnable(bool isEnable)
    {
        _IsEnable = isEnable;
        gameObject.SetActive(isEnable);
        // Hiding a node also turns off its edit and scope objects, so it is not in edit mode when
        // it is shown again.
        if(!isEnable)
        {
            SetEditState(false);
        }
        return this;
    }

    public NodeItemAccessory SetAccessoryNoProperty(AccessoryNoProperty item)
    {
        _ItemNoProperty        =   item;
        SetScope();
        // Items without shop data show neither the save nor the recover button; SetStateId can
        // switch recover back on later.
        _BtnSave.gameObject.SetActive(false);
        _BtnRevcover.gameObject.SetActive(false);
        return this;
    }


    public void SetItemAccessoryData(ItemAccessoryData _Data)
    {
        _ItemAccData   =   _Data;
        SetScope();
        SetSpriteName(_ItemAccData.image);
        // VIP items switch their effect object on; non-VIP items leave it in whatever state it
        // was.
        if(GetVip())
        {
            FxAccessory();
        }


    }

    public void SetScope()
    {
        // For a "2*3" item, GetSizeMax is 3, so circleSp[2] is used and the scope scales to (2, 3,
        // 0).
        circleRender.sprite     =   circleSp[GetSizeMax() - 1];
        _ScopeTransform.transform.localScale = new Vector3(XSize(), YSize(), 0);

        // The sprite's pixel height is divided by 2 and then by 100, which turns it into half its
        // height at 100 pixels per world unit. The save button goes 0.2 above the circle's bottom
        // edge and recover 0.2 below its top. For example, a 200-pixel sprite with the scope at y
        // 1 puts save at 0.2 and recover at 1.8.
        _BtnSave.transform.position     =   new Vector2(_BtnSave.transform.position.x, _ScopeTransform.transform.position.y - circleRender.sprite.rect.height / 2 / 100 + 0.2f);
        _BtnRevcover.transform.position =   new Vector2(_BtnRevcover.transform.position.x, _ScopeTransform.transform.position.y + circleRender.sprite.rect.height / 2 / 100 - 0.2f);
    }


    public NodeItemAccessory SetSprite(Sprite sp)
    {

        spriteRender.sprite = sp;
        return this;
    }

    public NodeItemAccessory SetSpriteName(string spName)
    {
        // Resources.Load returns null when no asset matches the path, and the renderer is then
        // left with no sprite.
        spriteRender.sprite = Resources.Load<Sprite>(spName);
        return this;
    }

    public float Width()
    {
        // Width is the first number of the size text times 1.08. Shop data splits on '*' and
        // no-property items split on 'x', so "2*3" gives 2.16. A node with neither falls back to 3
        // cells, which is 3.24.
        if(!object.ReferenceEquals(null, _ItemAccData))
        {
            return int.Parse(_ItemAccData.size.Split(new char[] {'*'})[0])*1.08f;
        }
        else if(!object.ReferenceEquals(null,_ItemNoProperty))
        {
            return int.Parse(_ItemNoProperty._Size.Split(new char[] {'x'})[0])*1.08f;
        }
        else
        {
            return 3 * 1.08f;
        }
        
    }

    public int XSize()
    {
        // Unscaled cell counts used for the scope's localScale; with no data these fall back to 1,
        // where Width and Height fall back to 3.
        if(!object.ReferenceEquals(null, _ItemAccData))
        {
            return int.Parse(_ItemAccData.size.Split(new char[] {'*'})[0]);
        }
        else if(!object.ReferenceEquals(null,_ItemNoProperty))
        {
            return int.Parse(_ItemNoProperty._Size.Split(new char[] {'x'})[0]);
        }
        return 1;
    }

    public int YSize()
    {
        if(!object.ReferenceEquals(null, _ItemAccData))
        {
            return int.Parse(_ItemAccData.size.Split(new char[] {'*'})[1]);
        }
        else if(!object.ReferenceEquals(null,_ItemNoProperty))
        {
            return int.Parse(_ItemNoProperty._Size.Split(new char[] {'x'})[1]);
        }
        return 1;
    }

    public float Height()
    {
        // Same as Width but with the second number: "2*3" gives 3 * 1.08 = 3.24.
        if(!object.ReferenceEquals(null, _ItemAccData))
        {
            return int.Parse(_ItemAccData.size.Split(new char[] {'*'})[1])*1.08f;
        }
        else if(!object.ReferenceEquals(null,_ItemNoProperty))
        {
            return int.Parse(_ItemNoProperty._Size.Split(new char[] {'x'})[1])*1.08f;
        }
        else
        {
            return 3 * 1.08f;
        }
    }

    public void SetEditState(bool isEdit)
    {
        _EditObj.SetActive(isEdit);
        _ScopeObj.SetActive(isEdit);
    }

    public int GetSizeMax()
    {
        // Parses both sides from the same size text the other size methods use and returns the
        // larger one; "4*2" gives 4. With no data, both stay 0.
        int xSize       =   0;
        int ySize       =   0;
        if(!object.ReferenceEquals(null, _ItemAccData))
        {
            xSize   =  int.Parse(_ItemAccData.size.Split(new char[] {'*'})[0]);
            ySize   =  int.Parse(_ItemAccData.size.Split(new char[] {'*'})[1]);
        }
        else if(!object.ReferenceEquals(null,_ItemNoProperty))
        {
            xSize   = int.Parse(_ItemNoProperty._Size.Split(new char[] {'x'})[0]);
            ySize   = int.Parse(_ItemNoProperty._Size.Split(new char[] {'x'})[1]);
        }
        return Mathf.Max(xSize, ySize);
    }

    public string GetSpriteName()
    {
        return spriteRender.sprite.name;
    }

    public NodeItemAccessory SetStateId(AccessStateEnums.StateId _StateId)
    {
        this._StateId = _StateId;
        // PutToScence and NotReachPurChase hide save and show recover. Start only shows recover
        // and leaves save as it was. Any other state changes no buttons.
        if(_StateId == AccessStateEnums.StateId.PutToScence)
        {
           _BtnSave.gameObject.SetActive(false);
           _BtnRevcover.gameObject.SetActive(true);
        }
        else if(_StateId == AccessStateEnums.StateId.Start)
        {
           _BtnRevcover.gameObject.SetActive(true);
        }
        else
        {
            if(_StateId == AccessStateEnums.StateId.NotReachPurChase)
            {
                   _BtnSave.gameObject.SetActive(false);
                   _BtnRevcover.gameObject.SetActive(true);
            }
        }

        return this;
    }

    public AccessStateEnums.StateId GetStateId()
    {
        return _StateId;
    }

    public bool IsPropertyAccessory()
    {
        bool isProperty   = false;
        // No-property data takes priority when both are set; a node with neither counts as not
        // being a property item.
        if(_ItemNoProperty != null)
        {
            isProperty    =   false;
        }
        else if(_ItemAccData != null)
        {
            isProperty    =   true;
        }

        return isProperty;
    }

    public void BtnSave()
    {
        
        Singleton<AccessoryManager>.InstanceAwake().SaveAccessoryToScence(this, true);
    }

    public void BtnRecover()
    {
        Debug.Log("---------BtnRecover------" + GetSpriteName());
        Singleton<AccessoryManager>.InstanceAwake().Recover(this);
    }


    public string GetID()
    {
        // Nodes without shop data return an empty string here. SetX and SetY use the no-property
        // record's own ID for them instead.
        if(_ItemAccData != null)
        {
            return _ItemAccData.ID;
        }
        else
        {
            return string.Empty;
        }
    }

    public bool GetVip()
    {
        // Only shop data marked VIP1 counts; a node backed by a no-property record always returns
        // false.
        if(_ItemAccData != null && _ItemAccData.type1 == AccessoryEnums.VipId.VIP1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public AccessoryEnums.AccessoryTypeId LoadAccessoryType()
    {
        // Nodes without shop data report type None here and a value of 0 in LoadPropertyValue.
        if(!object.ReferenceEquals(null, _ItemAccData))
        {
            return _ItemAccData.type;
        }
        return AccessoryEnums.AccessoryTypeId.None;
    }

    public float LoadPropertyValue()
    {
        if(!object.ReferenceEquals(null, _ItemAccData))
        {
            return _ItemAccData.value;
        }
        return 0;
    }

    public ItemAccessoryData LoadData()
    {
        return _ItemAccData;
    }

    public void ChangeDangerState(bool danger)
    {
        // Returns early when the state is unchanged, so the scope sprite is looked up and swapped
        // only on an actual change.
        if(_IsDangerState == danger)
        {
            return;
        }
        _IsDangerState =    danger;
        if(_IsDangerState)
        {
            _ScopeTransform.GetComponent<SpriteRenderer>().sprite = dangerRender;
        }
        else
        {
            _ScopeTransform.GetComponent<SpriteRenderer>().sprite = safeRender;
        }

    }

    public void FxAccessory()
    {
        
        if(!_Fxaccessory.gameObject.activeSelf)
        {
            _Fxaccessory.gameObject.SetActive(true);   
        }
    }

    public void DiableFxAccessory()
    {
        if(_Fxaccessory.gameObject.activeSelf)
        {
            _Fxaccessory.gameObject.SetActive(false);   
        }
    }

}
