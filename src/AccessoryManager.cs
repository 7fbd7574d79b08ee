/*
 * Keeps the decorative accessories of three scenes on a grid of 1.08-unit cells. Start builds one
 * list of pooled nodes per scene index from group data and saved positions, then sums the bonuses
 * of the items in those lists. Update reads the pointer, hit-tests items of the current scene,
 * turns a one-second press into edit mode and tracks a drag, while LateUpdate moves the dragged
 * transform. On release the item is clamped to the board, snapped to the nearest cell and sent
 * back if it overlaps another item. Shop and save calls add, recover and persist items through
 * PlayerData and other singletons, and SaveAccessoryToScence, Recover and SaveAllData end in
 * UpdateProperties, which clamps the summed bonuses to caps that VIP items can raise and pushes
 * them to the UI. The methods that read accessoryLists or _CurrentScence need Start to have run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class AccessoryManager : Singleton<AccessoryManager>
{

    /// <summary>
    /// Per-level VIP entries; LoadVip reads entry i - 1 for VIP level i, so it needs at least as
    /// many entries as the player's level.
    /// </summary>
    [SerializeField] private VipData _VipData;
    /// <summary>
    /// Grid spacing in world units; a cell is 1.08 wide, and half a cell is both the snap tolerance
    /// and the offset used to centre items inside a cell.
    /// </summary>
    private readonly float halfCellSize = 0.54f;
    private readonly float cellSize = 1.08f;

    /// <summary>
    /// Board edges in world units: ±5.4 is five cells each side of zero on X, and ±8.64 is eight
    /// cells each side on Y.
    /// </summary>
    private readonly float Xmin = -5.4f;
    private readonly float Xmax = 5.4f;

    private readonly float Ymin = -8.64f;
    private readonly float YMax = 8.64f;

    /// <summary>
    /// Cell range for random placement; Random.Range with ints excludes the upper value, so X is
    /// drawn from -4 to 3 and Y from -6 to 5.
    /// </summary>
    private readonly int XMinPoi = -4;
    private readonly int XMaxPoi = 4;
    private readonly int YMinPoi = -6;
    private readonly int YMaxPoi = 6;
    /// <summary>
    /// Limit on non-VIP placed property items per scene, checked by the two
    /// IsOutofMaxAccessoryValue methods with different thresholds.
    /// </summary>
    private readonly int MaxAccessoryNumber = 4;

    /// <summary>
    /// Starting caps for the four summed bonuses; UpdateProperties copies them into the Max fields
    /// each time, and a VIP item may raise them.
    /// </summary>
    private readonly float BaseMaxBuffAddTimesMultiple = 8;
    private readonly float BaseMaxOfflineHour = 8;
    private readonly float BaseDisCount = 0.5f;
    private readonly float BaseMaxReduceDropTime = 5f;

    /// <summary>
    /// Handle of the pending re-enable coroutine, so EnableTouch can kill it before starting
    /// another.
    /// </summary>
    private CoroutineHandle _EnableTouchhandle;
    private Camera _MainCamera;
    private int _CurrentScence;
    /// <summary>
    /// Nodes per scene index; InitNodes creates keys 0, 1 and 2, and UpdateProperties and
    /// SaveAllData walk the keys as 0 to Count - 1.
    /// </summary>
    private Dictionary<int, List<NodeItemAccessory>> accessoryLists;
    private Vector3 _SetPosition;
    private Vector3 _DragPosition;
    /// <summary>
    /// Touch point minus item centre at pick-up, so the item keeps the same grab point while
    /// dragged.
    /// </summary>
    private Vector3 _OffsetPosition;
    private Transform _TransformInDrag;
    private NodeItemAccessory _NodeComponentInDrag;

    [SerializeField] private AccessoryGroupData _AccessGroupData;
    /// <summary>
    /// Time of the last press, release or touch re-enable; a held press becomes a long press once
    /// one second has passed since it.
    /// </summary>
    private DateTime _PreDateTime;
    /// <summary>
    /// Candidate grid cells for snapping, built once by InitPoints.
    /// </summary>
    private List<APoint> _points;
    /// <summary>
    /// True while edit mode is on: a tap then picks up an item at once instead of needing a long
    /// press. It stays on after release until SetAllDontEdit clears it.
    /// </summary>
    private bool _IsBeginDrag;
    private bool _IsDrag;
    /// <summary>
    /// _IsReadyDrag allows drag tracking in Update while an item is held; _IsRenderDrag asks the
    /// next LateUpdate to move the item once.
    /// </summary>
    private bool _IsReadyDrag,_IsRenderDrag;
    /// <summary>
    /// While set through AccessRecoverSave, Update ignores all input.
    /// </summary>
    private bool _IsSaveOrRecover;
    /// <summary>
    /// Outermost cells indexed by item size minus one, so only sizes 1 to 3 have an entry.
    /// </summary>
    private int[] MinXs;
    private int[] MaxXs;
    private int[] MinYs;
    private int[] MaxYs;
    /// <summary>
    /// Cleared by DisableTouch and set again 0.2 s after EnableTouch.
    /// </summary>
    private bool _IsTouchReady;
    /// <summary>
    /// Clamped bonus totals from the last UpdateProperties; the getters at the end return them.
    /// </summary>
    private float BuffAddTimesMultiple = 0;
    private float offinelineHours = 0;
    private float percentDiscount = 0;
    private float dropTime = 0;
    /// <summary>
    /// Current caps, reset to the Base values and raised by VIP items in UpdateProperties.
    /// </summary>
    private float MaxBuffAddTimesMultiple = 8f;
    private float MaxOfflineHours = 8f;
    private float MaxDiscount = 0.5f;
    private float MaxReduceDropTime = 5f;
    private int _CurrentVip;
    void Start()
    {
        // Order matters: InitCurrentScence must run before InitNodes, which shows only the current
        // scene's nodes, and InitNodes must fill accessoryLists before UpdateProperties reads it.
        LoadVip();
        InitPoints();
        InitConfig();
        InitCurrentScence();
        InitNodes();
        InitBoarder();
        _PreDateTime = Helper.GetDefaultUTCTime();
        _IsTouchReady = true;
        UpdateProperties();
    }
    
    void  Update()
    {
        // Input is ignored until touch is enabled, the drop-time tutorial is done and no save or
        // recover is running.
        if(!_IsTouchReady || !this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToReduceDropTime) || _IsSaveOrRecover)
            return;

        // A press selects the current scene's item under the pointer; outside edit mode it only
        // starts the long-press timer.
        if (Input.GetMouseButtonDown(0))
        {
            _SetPosition = ConvertScreenTouchToPosition();
          
            _NodeComponentInDrag = GetTouchAccessoryWithPosition(_SetPosition);
            if(ReferenceEquals(null,_NodeComponentInDrag))
                return;

            _PreDateTime = Helper.GetUtcTime();

           

            // In edit mode the pressed item is picked up at once and becomes the only item in edit
            // state.
            if (_IsBeginDrag)
            {
                _TransformInDrag = _NodeComponentInDrag.transform;
                // Example: pressing at (1.0, 2.0) on an item centred at (0.54, 1.62) stores an
                // offset of (0.46, 0.38), which LateUpdate subtracts from each later pointer
                // position.
                _OffsetPosition = _TransformInDrag.position;
                _OffsetPosition.x = _SetPosition.x - _OffsetPosition.x;
                _OffsetPosition.y = _SetPosition.y - _OffsetPosition.y;
                _OffsetPosition.z = 0f;
                 _IsReadyDrag = true;
                SetOtherDontEdit(_NodeComponentInDrag.GetSpriteName());
                _NodeComponentInDrag.SetEditState(true);

            }
        }

        // No item was pressed, or the press was cancelled, so nothing below applies.
        if(ReferenceEquals(null,_NodeComponentInDrag))
            return;
        
        if (Input.GetMouseButtonUp(0))
        {
            _PreDateTime = Helper.GetUtcTime();
            // A release before edit mode began ends the press without moving anything.
            if (!_IsBeginDrag)
            {
                _NodeComponentInDrag = null;
                return;
            }
            _IsDrag = false;
            _IsReadyDrag = false;
            _NodeComponentInDrag.ChangeDangerState(false);
            // Each edge test pulls the item back to the outermost cell for its size and stores
            // that cell. Example: an item two cells wide at X = -4.5 is left of -5.4 + 2 * 0.54 =
            // -4.32, so it goes to MinXs[1] = -4, placed at -4 * 1.08 = -4.32.
            if(_TransformInDrag.position.x < _NodeComponentInDrag.XSize() * halfCellSize + Xmin)
            {                        
                _NodeComponentInDrag.SetPosition(new Vector2(GetRealXPosition(MinXs[_NodeComponentInDrag.XSize() - 1],_NodeComponentInDrag.XSize()),_NodeComponentInDrag.transform.position.y)).SetX(MinXs[_NodeComponentInDrag.XSize() - 1]);
            }
            if(_TransformInDrag.position.x > Xmax - _NodeComponentInDrag.XSize() * halfCellSize)
            {                                         
                _NodeComponentInDrag.SetPosition(new Vector2(GetRealXPosition(MaxXs[_NodeComponentInDrag.XSize() - 1],_NodeComponentInDrag.XSize()),_NodeComponentInDrag.transform.position.y)).SetX(MaxXs[_NodeComponentInDrag.XSize() - 1]);
            }
            // For Y, the item's current height is passed so GetRealYPosition can pick a side for
            // cell 0 of an even-sized item.
            if(_TransformInDrag.position.y < _NodeComponentInDrag.YSize() * halfCellSize + Ymin)
            {                     
                _NodeComponentInDrag.SetPosition(new Vector2(_NodeComponentInDrag.transform.position.x,GetRealYPosition(MinYs[_NodeComponentInDrag.YSize() - 1],_NodeComponentInDrag.YSize(),_NodeComponentInDrag.GetPosition().y))).SetY(MinYs[_NodeComponentInDrag.YSize() - 1]);
            }
            if(_TransformInDrag.position.y > YMax - _NodeComponentInDrag.YSize() * halfCellSize)
            {                      
                _NodeComponentInDrag.SetPosition(new Vector2(_NodeComponentInDrag.transform.position.x,GetRealYPosition(MaxYs[_NodeComponentInDrag.YSize() - 1],_NodeComponentInDrag.YSize(),_NodeComponentInDrag.GetPosition().y))).SetY(MaxYs[_NodeComponentInDrag.YSize() - 1]);
            }
            // Snaps to the first grid cell whose placed centre lies within half a cell of the
            // item; if none matches, the item stays where the clamps left it.
            int poi = FindNearByPosition(_TransformInDrag.position);
           
            if(isOutOfIndex(poi))
                return ;

            APoint singlePoi = _points[poi];
            NodeItemAccessory releasedItem= _NodeComponentInDrag.GetComponent<NodeItemAccessory>();
            // If the snapped spot overlaps another item, the item goes back to its stored cell,
            // which a clamp above may already have changed.
            if(IsNearOthers(releasedItem.Width(),releasedItem.Height(),new Vector2(GetRealXPosition(singlePoi.x,_NodeComponentInDrag.XSize()),GetRealYPosition(singlePoi.y,_NodeComponentInDrag.YSize(),_NodeComponentInDrag.GetPosition().y)),releasedItem.GetSpriteName()))
            {
               
                _NodeComponentInDrag.SetPosition(new Vector2(GetRealXPosition(releasedItem.GetX(),_NodeComponentInDrag.XSize()),GetRealYPosition(releasedItem.GetY(),_NodeComponentInDrag.YSize(),_NodeComponentInDrag.GetPosition().y)));            
                return ;      
            } 

            
            // Free spot: place the item there and store its cell, which SaveAccessoryToScence
            // later persists.
            _NodeComponentInDrag.SetPosition(new Vector2(GetRealXPosition(singlePoi.x,_NodeComponentInDrag.XSize()),GetRealYPosition(singlePoi.y,_NodeComponentInDrag.YSize(),_NodeComponentInDrag.GetPosition().y))).SetX(singlePoi.x).SetY(singlePoi.y);
          
        }



        // Outside edit mode, a held press becomes edit mode after one second while the pointer
        // stays over an item; leaving all items sets the selection to null, so later frames stop
        // at the null check above.
        if (!_IsBeginDrag)
        {
             _SetPosition = ConvertScreenTouchToPosition();
            _NodeComponentInDrag = GetTouchAccessoryWithPosition(_SetPosition);
            if(ReferenceEquals(null,_NodeComponentInDrag))
                return;
            TimeSpan timeSpan = Helper.GetUtcTime() - _PreDateTime;
            if (timeSpan.TotalSeconds < 1)
            {
                return;
            }

            // Entering edit mode also picks the item up, so the drag code below runs in this same
            // frame.
            _IsBeginDrag = true;
            _IsReadyDrag = true;
            _TransformInDrag = _NodeComponentInDrag.transform;
            _OffsetPosition = _TransformInDrag.position;
            _OffsetPosition.x = _SetPosition.x - _OffsetPosition.x;
            _OffsetPosition.y = _SetPosition.y - _OffsetPosition.y;
            _OffsetPosition.z = 0f;
             _NodeComponentInDrag.SetEditState(true);
            Singleton<UIAccessoryManager>.InstanceAwake().SetEditState(true);
              if (this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToEntryAccessory) == false)
            {
                this.PostCompletedTutorial(TutorialEnums.TutorialId.HowToEntryAccessory);
            }

        }

        if (!_IsBeginDrag)
        {
            return;
        }

        // After a release _IsReadyDrag is false, so edit mode stays on without tracking the
        // pointer.
        if (!_IsReadyDrag)
        {
            return;
        }


        _DragPosition = ConvertScreenTouchToPosition();
        _DragPosition.z = 0f;



        // Moves under 0.1 world units from _SetPosition are ignored; that field holds the press
        // point until the first LateUpdate move, and the item's last set position after it.
        if (Vector2.Distance(_SetPosition, _DragPosition) < 0.1f)
        {
            return;
        }
        NodeItemAccessory draggedItem= _NodeComponentInDrag.GetComponent<NodeItemAccessory>();

         // Marks the item as in danger while its current spot overlaps another item of the scene.
         if(IsNearOthers(draggedItem.Width(),draggedItem.Height(),draggedItem.GetPosition(),draggedItem.GetSpriteName()))
        {
               draggedItem.ChangeDangerState(true);
               
        } 
        else  
        {
                  draggedItem.ChangeDangerState(false);
              
        }
        // Hands the move to LateUpdate, which applies it once.
        _IsDrag = true;
         _IsRenderDrag = true;
  
      
    }

     /// <summary>
     /// Moves the dragged item to the pointer minus the grab offset, at most once for each frame in
     /// which Update set _IsRenderDrag.
     /// </summary>
     private void LateUpdate()
    {
        if(!_IsDrag)
           return;

       
    
        if(!_IsRenderDrag)
            return;
         if (ReferenceEquals(null, _TransformInDrag))
        {
            return;
        }
    
        _SetPosition.x = _DragPosition.x - _OffsetPosition.x;
        _SetPosition.y = _DragPosition.y - _OffsetPosition.y;
        _SetPosition.z = _DragPosition.z - _OffsetPosition.z;
        _TransformInDrag.position = _SetPosition;
        _IsRenderDrag = false;
    }

    public void AccessRecoverSave(bool isSaveOrRecover)
    {
       _IsSaveOrRecover = isSaveOrRecover;
    }

    /// <summary>
    /// Unlocks in the shop the accessory of every VIP level up to the player's, for each one whose
    /// saved state reads as ToBePurchase. Example: at level 2, entries 0 and 1 of the VIP data are
    /// checked.
    /// </summary>
    public void LoadVip()
    {
        _CurrentVip = Singleton<VipManager>.Instance.LoadCurrentVipGrade();
        if(_CurrentVip>0)
        {
            for (int i = 1; i <= _CurrentVip; i++)
            {
                int accIdTemp = _VipData.vipDatas[i-1].VIP_Accessory;
                // The saved flag is read through LoadItemProperty, so an unknown flag also counts
                // as ToBePurchase.
                AccessStateEnums.StateId state = LoadItemProperty(PlayerData.LoadItemShopAccessory(accIdTemp + string.Empty));
                if((int)state == (int) AccessStateEnums.StateId.ToBePurchase)
                {
                    Singleton<ShopAccessoryManager>.Instance.TaskUnlockAcc(accIdTemp);
                }
            }
        }
    }

    #region init
    /// <summary>
    /// Builds 165 cells, X from -5 to 5 and Y from -7 to 7. The order is X 0 to 5 then -5 to -1,
    /// each with Y 0 to 7 then -7 to -1, and FindNearByPosition returns the first match in this
    /// order.
    /// </summary>
    private void InitPoints()
    {
        _points = new List<APoint>();
        for (int i = 0; i < 6; ++i)
        {
            for (int j = 0; j < 8; ++j)
            {
                _points.Add(new APoint(i,j));
            }

            for (int k = -7; k < 0; ++k)
            {
                _points.Add(new APoint(i,k));
            }
        }

        for (int i = -5; i < 0; ++i)
        {
            for (int j = 0; j < 8; ++j)
            {
                _points.Add(new APoint(i,j));
            }

            for (int k = -7; k < 0; ++k)
            {
                _points.Add(new APoint(i, k));
            }

        }
    }

    private void InitConfig()
    {
        _MainCamera = Camera.main;
    }

    /// <summary>
    /// Outermost usable cells by size: one-cell items reach ±5 on X and ±7 on Y; two- and
    /// three-cell items reach ±4 and ±6.
    /// </summary>
    private void InitBoarder()
    {
        MinXs = new int[]{-5,-4,-4};
        MaxXs = new int[]{5,4,4};
        MinYs = new int[]{-7,-6,-6};
        MaxYs = new int[]{7,6,6};
    }

    /// <summary>
    /// Pools one node per fixed accessory entry, places it at its saved cell or at the cell from
    /// the group data, and shows it only if it belongs to the current scene. After that, each shop
    /// accessory saved as placed is added again.
    /// </summary>
    private void InitNodes()
    {
        accessoryLists = new Dictionary<int, List<NodeItemAccessory>>();
        List<NodeItemAccessory> scene0Items = new List<NodeItemAccessory>();
        List<NodeItemAccessory> scene1Items = new List<NodeItemAccessory>();
        List<NodeItemAccessory> scene2Items = new List<NodeItemAccessory>();
        AccessoryGroupData.AccNoroperty[] noProperty = _AccessGroupData.LoadItemsNoProperty();
        for (int i = 0; i < noProperty.Length; ++i)
        {

            Transform Trans = PoolExtension.GetPool(PoolEnums.PoolId.ItemAccessory, true);
 
               NodeItemAccessory item = Trans.GetComponent<NodeItemAccessory>();
               AccessoryNoProperty noData = new AccessoryNoProperty();
               noData._IndexScenceIndex = noProperty[i].scenceIndex;
               noData._Size = noProperty[i].size;
               noData.ID = noProperty[i].ID;
               item.SetAccessoryNoProperty(noData);
               int[] pos = PlayerData.LoadAccessoryPoi(noData.ID);
               // No saved cell: the default comes from the group data. No height is passed to
               // GetRealYPosition here, so cell 0 of an even-sized item goes to the positive side.
               if(ReferenceEquals(null,pos))
               {
                      item.SetEnable(noProperty[i].scenceIndex == _CurrentScence)
                         .SetPosition(new Vector2(
                          GetRealXPosition(noProperty[i].X,item.XSize()),GetRealYPosition(noProperty[i].Y,item.YSize())))
                         .SetX(noProperty[i].X).SetY(noProperty[i].Y)
                         .SetSprite(noProperty[i].Icon);
                      
               }
               else
               {
                     item.SetEnable(noProperty[i].scenceIndex == _CurrentScence)
                         .SetPosition(new Vector2(GetRealXPosition(pos[0],item.XSize()),GetRealYPosition(pos[1],item.YSize())))
                         .SetX(pos[0]).SetY(pos[1])
                         .SetSprite(noProperty[i].Icon);
               }
               

               // Only scene indices 0 to 2 get a list; an entry with another index is placed but
               // kept in no list.
               if (noProperty[i].scenceIndex == 0)
               {
                  scene0Items.Add(Trans.GetComponent<NodeItemAccessory>());
               }
               else if (noProperty[i].scenceIndex == 1)
               {
                   scene1Items.Add(Trans.GetComponent<NodeItemAccessory>());
               }
               else if (noProperty[i].scenceIndex == 2)
               {
                  scene2Items.Add(Trans.GetComponent<NodeItemAccessory>());
               }

        }

        // All three keys are added even for empty lists, because other methods index the
        // dictionary by scene without checking.
        accessoryLists.Add(0,scene0Items);
        accessoryLists.Add(1,scene1Items);
        accessoryLists.Add(2,scene2Items);

        // AddAccessory with loadFile set restores saved cells and scenes without switching scenes
        // or entering edit mode.
        ItemAccessoryData[] itemdata = _AccessGroupData.LoadItemAccessory();
        for (int i = 0; i < itemdata.Length; ++i)
        {
            ItemAccessoryData item = itemdata[i];
            AccessStateEnums.StateId state = LoadItemProperty(PlayerData.LoadItemShopAccessory(item.ID));
            if ((int)state == (int) AccessStateEnums.StateId.PutToScence)
            {
                AddAccessory(item,state,true);
            }
        }
       
    }

    private void InitCurrentScence()
    {
        _CurrentScence = PlayerData.LoadCurrentScence();
    }
    #endregion

    //找到最近的位置
    public int FindNearByPosition(Vector3 position)
    {
        // Uses the dragged item's sizes and height to place each cell, so _NodeComponentInDrag
        // must be set. The test is inclusive on both axes, so a point exactly between two cells
        // matches the one earlier in _points.
        for (int i = 0; i < _points.Count; i++)
        {
            float xPosition = GetRealXPosition(_points[i].x,_NodeComponentInDrag.XSize());
            float yPosition = GetRealYPosition(_points[i].y, _NodeComponentInDrag.YSize(),_NodeComponentInDrag.GetPosition().y);
            if (Mathf.Abs(xPosition - position.x) <= halfCellSize && Mathf.Abs(yPosition - position.y) <= halfCellSize)
            {
                return i;
            }
        }
        Debug.Log("-----FindNearByPosition------ -1 ");
        return -1;
    }

    /// <summary>
    /// Box overlap test against the items of one scene, with -1 meaning the current scene. Items
    /// with the same sprite name are skipped, which is how the tested item leaves itself out.
    /// </summary>
    public bool IsNearOthers(float width,float height,Vector2 position,string SpriteName,int scence = -1)
    {
        
        List<NodeItemAccessory> list = accessoryLists[scence == -1 ? _CurrentScence : scence];
        for (int i = 0; i < list.Count; ++i)
        {
            NodeItemAccessory item = list[i];
            if(item.GetSpriteName() == SpriteName)
                continue;
            // Overlap needs more than 0.001 on both axes. Example: two items 2.16 wide with
            // centres 2.16 apart give 1.08 + 1.08 - 2.16 = 0, so edges that only touch do not
            // count.
            if((height/2)+item.GetComponent<NodeItemAccessory>().Height()/2 - Mathf.Abs(position.y - item.transform.position.y) > 0.001f)
            {
                if((width/2)+item.GetComponent<NodeItemAccessory>().Width()/2 - Mathf.Abs(position.x - item.transform.position.x) > 0.001f)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #region 可修改方法
    /// <summary>
    /// Recomputes the four bonuses from every node in every scene list, starting each time from
    /// zero and the base caps.
    /// </summary>
    public void  UpdateProperties()
    {
        BuffAddTimesMultiple = 0;
        offinelineHours = 0;
        percentDiscount = 0;
        dropTime = 0;
        MaxBuffAddTimesMultiple = BaseMaxBuffAddTimesMultiple;
        MaxOfflineHours = BaseMaxOfflineHour;
        MaxDiscount = BaseDisCount;
        MaxReduceDropTime = BaseMaxReduceDropTime;
        for (int i = 0; i < accessoryLists.Count; ++i)
        {
            var sceneItems = accessoryLists[i];
            for (int j = 0; j < sceneItems.Count; j++)
            {
                var item = sceneItems[j];
                if(item.LoadAccessoryType() == AccessoryEnums.AccessoryTypeId.Gain)//加倍
                {
                    BuffAddTimesMultiple += item.LoadPropertyValue();
                    // A VIP item sets the cap to the base plus its own value instead of adding to
                    // the cap, so with several VIP items of one type the last one found wins.
                    if(item.GetVip())
                         MaxBuffAddTimesMultiple = BaseMaxBuffAddTimesMultiple + item.LoadPropertyValue();
                }
                else if (item.LoadAccessoryType() == AccessoryEnums.AccessoryTypeId.OfflinePeriod)
                {
                    offinelineHours += item.LoadPropertyValue();
                    if(item.GetVip())
                        MaxOfflineHours = BaseMaxOfflineHour + item.LoadPropertyValue();
                }
                else if (item.LoadAccessoryType() == AccessoryEnums.AccessoryTypeId.Discount)
                {
                    Debug.Log("discount============="+item.LoadPropertyValue()+","+(1-item.LoadPropertyValue()));
                    percentDiscount += item.LoadPropertyValue();
                    if(item.GetVip())
                         MaxDiscount = BaseDisCount + item.LoadPropertyValue();
                }
                else if (item.LoadAccessoryType() == AccessoryEnums.AccessoryTypeId.DropTime)
                {
                    dropTime += item.LoadPropertyValue();
                    if(item.GetVip())
                        MaxReduceDropTime = BaseMaxReduceDropTime + item.LoadPropertyValue();
                }
            }
        }
        // Example: with a drop-time cap of 5, items worth 3 and 4 sum to 7 and are cut to 5.
        // Adding a VIP drop-time item worth 2 makes the sum 9 and the cap 7, giving 7.
        if(BuffAddTimesMultiple > MaxBuffAddTimesMultiple)
            BuffAddTimesMultiple = MaxBuffAddTimesMultiple;
        if(offinelineHours > MaxOfflineHours)
            offinelineHours = MaxOfflineHours;
        if(percentDiscount > MaxDiscount)
            percentDiscount = MaxDiscount;
        if(dropTime > MaxReduceDropTime)
            dropTime = MaxReduceDropTime;
 
        // Only the drop time is persisted; the other totals stay in fields for the getters.
        PlayerData.SaveReduceTime(dropTime);
       
        Singleton<UIAccessoryManager>.InstanceAwake().UpdatePropertyState(BuffAddTimesMultiple,MaxBuffAddTimesMultiple,offinelineHours,MaxOfflineHours,percentDiscount,MaxDiscount,dropTime,MaxReduceDropTime);
      
    }

    /// <summary>
    /// Only the -1 from FindNearByPosition counts as out of range.
    /// </summary>
    public bool isOutOfIndex(int index)
    {
        return index < 0;
    }

    /// <summary>
    /// Cell to world X. Even-sized items centre on a grid line: cell 2 gives 2.16. Odd-sized items
    /// centre inside a cell: cell 2 gives 0.54 + 1.08 = 1.62, cell -2 gives -1.62, and cell 0 gives
    /// 0.54.
    /// </summary>
    public float GetRealXPosition(int xPosition, int xSize)
    {
        float endPosition = 0f;
        if (xSize % 2 == 0)
        {
            endPosition = cellSize * xPosition;
        }
        else
        {
            if (xPosition > 0)
            {
                endPosition = halfCellSize + (xPosition - 1) *cellSize;
            }
            else if (xPosition < 0)
            {
                endPosition = -halfCellSize + (xPosition + 1) * cellSize;
            }
            else
            {
                endPosition = halfCellSize;
            }
        }
        return endPosition;
    }

    /// <summary>
    /// Cell to world Y, the reverse of X: odd-sized items sit on grid lines (cell 2 gives 2.16),
    /// and even-sized items are shifted half a cell away from zero (cell 2 gives 2.70, cell -2
    /// gives -2.70).
    /// </summary>
    public float GetRealYPosition(int yPosition,int ySize,float DragRealY = 0f)
    {
        if (ySize % 2 == 0)
        {
            if (yPosition > 0)
            {
                return halfCellSize + yPosition * cellSize;
            }
            else if (yPosition < 0)
            {
                return -halfCellSize + yPosition * cellSize;
            }
            else
            {
                // Cell 0 of an even-sized item has two candidate spots, ±0.54. The sign of
                // DragRealY picks one, and the default of 0 picks the positive side.
                if (DragRealY >= 0f)
                {
                    return halfCellSize + yPosition * cellSize;
                }
                else
                {
                    return -halfCellSize + yPosition * cellSize;
                }
            }
        }
        return yPosition * cellSize;
    }

    /// <summary>
    /// Uses the camera cached by InitConfig; the drag code zeroes the Z of the result where it
    /// matters.
    /// </summary>
    public Vector3 ConvertScreenTouchToPosition()
    {
        return _MainCamera.ScreenToWorldPoint(Input.mousePosition);
    }

    /// <summary>
    /// Returns the first current-scene item, in list order, whose box strictly contains the point,
    /// or null.
    /// </summary>
    public NodeItemAccessory GetTouchAccessoryWithPosition(Vector3 setPosition)
    {
        List<NodeItemAccessory> list = accessoryLists[_CurrentScence];
        foreach (NodeItemAccessory nodeItem in list)
        {
            if (Mathf.Abs(nodeItem.GetPosition().x - setPosition.x) < nodeItem.Width() / 2)
            {
                if (Mathf.Abs(nodeItem.GetPosition().y - setPosition.y) < nodeItem.Height() / 2)
                {
                    return nodeItem;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Hides every node of the old scene and shows every node of the new one; the index must be a
    /// key from 0 to 2.
    /// </summary>
    public void ChangeAccessoryData(int CurrentScence)
    {
        accessoryLists[_CurrentScence].ForEach(x =>
        {
            x.SetEnable(false);
        });
        _CurrentScence = CurrentScence;
        accessoryLists[CurrentScence].ForEach(x =>
        {
            x.SetEnable(true);
        });
    }

    /// <summary>
    /// Items are told apart by sprite name, so every item sharing currentName keeps its edit state.
    /// </summary>
    public void SetOtherDontEdit(string currentName)
    {
        for (int i = 0; i < accessoryLists[_CurrentScence].Count; i++)
        {
            if (currentName != accessoryLists[_CurrentScence][i].GetSpriteName())
            {
                accessoryLists[_CurrentScence][i].SetEditState(false);
            }
        }
    }

    /// <summary>
    /// Leaves edit mode for the current scene; the next pick-up needs the one-second hold again.
    /// </summary>
    public void SetAllDontEdit()
    {
        accessoryLists[_CurrentScence].ForEach(x =>
        {
            x.SetEditState(false);
        });
        _IsBeginDrag = false;
    }

    /// <summary>
    /// For each scene, pools every property item not in PutToScence, saves its state for the shop
    /// and drops it from the list. Then it reports each remaining property item, recomputes the
    /// bonuses and switches to the current scene.
    /// </summary>
    public void SaveAllData()
    {
        for (int i = 0; i < accessoryLists.Count; i++)
        {
            List<NodeItemAccessory> items = accessoryLists[i];
            //获取要删除的item
            List<NodeItemAccessory> result = items.FindAll((item) =>
            {
                return item.GetStateId() != AccessStateEnums.StateId.PutToScence && item.IsPropertyAccessory();
            });

            for (int j = 0; j < result.Count; j++)
            {
                NodeItemAccessory item = result[j];
                item.SetEnable(false);
                item.SetEditState(false);
                PoolExtension.SetPool(item.GetPoolId(),item.transform);
                // ToBePurchase is saved unchanged, and NotReachPurChase is saved as ToBePurchase.
                if (item.GetStateId() == AccessStateEnums.StateId.ToBePurchase)
                {
                    PlayerData.SaveItemShopAccessory(item.GetID(),LoadAccessoryIndex(item.GetStateId()));
                }
                else if (item.GetStateId() == AccessStateEnums.StateId.PutToScence)
                {
                    PlayerData.SaveItemShopAccessory(item.GetID(),LoadAccessoryIndex(AccessStateEnums.StateId.Recover));
                    Singleton<ShopAccessoryManager>.InstanceAwake().Recover(item.LoadData());
                }
                else if (item.GetStateId() == AccessStateEnums.StateId.NotReachPurChase)
                {
                    PlayerData.SaveItemShopAccessory(item.GetID(),LoadAccessoryIndex(AccessStateEnums.StateId.ToBePurchase));
                }
            }

            // Same predicate as the FindAll above; the loop changes no state, so exactly the
            // pooled items are removed.
            items.RemoveAll((item) =>
            {
                return item.GetStateId() != AccessStateEnums.StateId.PutToScence && item.IsPropertyAccessory();
            });

            items.ForEach(item =>
            {
                if (item.IsPropertyAccessory())
                {
                    UnityCallAndroid.instance.StatisticsAccumulateEvent("Accessory_Save_scence_Event", "accessory_save_id" , item.GetID()  + string.Empty);
                }
            });
        }

      
        UpdateProperties();
        Singleton<GameManager>.InstanceAwake().SwitchScence(_CurrentScence);
    }

    /// <summary>
    /// Finds or creates the node for a shop accessory. Without loadFile, a non-VIP item first
    /// switches the game to its scene and the node enters edit mode; with loadFile, the saved cell
    /// and, for VIP items, the saved scene are restored.
    /// </summary>
    public void AddAccessory(ItemAccessoryData _ItemData ,AccessStateEnums.StateId _StateId,bool loadFile = false)
    {
        Debug.Log("====AddAccessory===="+_ItemData.name+","+_StateId);
        if (!loadFile && !_ItemData.IsVip())
        {
            ChangeAccessoryData(_ItemData.scene);
            PlayerData.SaveCurrentScence(_CurrentScence);
            Singleton<ScenceManager>.InstanceAwake().ChangeScenceIcon(_CurrentScence);
            Singleton<ScenceManager>.InstanceAwake().ChangeScenceBg(_CurrentScence);
        }
        NodeItemAccessory item = null;
        // Non-VIP items are looked up only in their own scene; VIP items are looked up in all
        // scenes, because they go to the scene current when first added.
        if (!_ItemData.IsVip())
        {
             item = LoadIsExist(_ItemData);
        }
        else
        {
            item = LoadVipExit(_ItemData);
        }

        if (ReferenceEquals(null , item))
        {
            int vipfrom = -1;
            Transform Trans = PoolExtension.GetPool(PoolEnums.PoolId.ItemAccessory,true);
            NodeItemAccessory  componentNode = Trans.GetComponent<NodeItemAccessory>();
            componentNode.SetItemAccessoryData(_ItemData);
            int xPosition = 0;
            int yPosition = 0;

            // A saved cell is only a first try; the loop below still redraws it at random if it
            // overlaps.
            if (loadFile)
            {
                int[] poi = PlayerData.LoadAccessoryPoi(_ItemData.ID);
                if(!ReferenceEquals(null,poi))
                {
                    xPosition = poi[0];
                    yPosition = poi[1];

                }
                else
                {
                     xPosition = UnityEngine.Random.Range(XMinPoi, XMaxPoi);
                    yPosition = UnityEngine.Random.Range(YMinPoi, YMaxPoi);
                }
                    
                // A result of -1 is treated below as no saved scene for this VIP item.
                vipfrom = PlayerData.LoadAccScene(_ItemData.ID);

            }
            else
            {
                xPosition = UnityEngine.Random.Range(XMinPoi, XMaxPoi);
                yPosition = UnityEngine.Random.Range(YMinPoi, YMaxPoi);
                componentNode.SetEnable(_CurrentScence == _ItemData.scene);
            }
            // Draws new random cells until the item fits among the items of the scene it goes to.
            // The loop only ends when a free cell is found.
            while (IsNearOthers(componentNode.Width(),componentNode.Height(),
                new Vector2(GetRealXPosition(xPosition,componentNode.XSize()),GetRealYPosition(yPosition,componentNode.YSize())),
                componentNode.GetSpriteName(), _ItemData.IsVip() ? (vipfrom == -1 ? _CurrentScence : vipfrom) : _ItemData.scene))
            {
                 xPosition = UnityEngine.Random.Range(XMinPoi, XMaxPoi);
                yPosition = UnityEngine.Random.Range(YMinPoi, YMaxPoi);
                
            }
            
           componentNode.SetStateId(_StateId)
                        .SetPosition(new Vector2(GetRealXPosition(xPosition,componentNode.XSize()), GetRealYPosition(yPosition,componentNode.YSize())))
                        .SetX(xPosition)
                        .SetY(yPosition);
            // A VIP item goes to its saved scene, or to the current one if none was saved, and in
            // that case the current scene is saved for it. It is shown only when its scene is
            // current.
            if (_ItemData.IsVip())
            {
                componentNode.SetEnable(vipfrom == -1? true : vipfrom == _CurrentScence);
                accessoryLists[vipfrom == -1 ? _CurrentScence : vipfrom].Add(componentNode);
                if(vipfrom == -1)
                    PlayerData.SaveAccScene(componentNode.GetID(),_CurrentScence);

            }    
            else
            {
                componentNode.SetEnable(_CurrentScence == _ItemData.scene);
                accessoryLists[_ItemData.scene].Add(componentNode);
            }
           
             // A new item from the shop starts picked up for editing, alone in edit state.
             if (!loadFile)
             {
                   _IsBeginDrag = true;
                   componentNode.SetEditState(true);
                   Singleton<UIAccessoryManager>.InstanceAwake().SetEditState(true);
                   SetOtherDontEdit(componentNode.GetSpriteName());
             }
        }
        else
        {
            
            // An existing node is not moved; it only enters edit mode.
            if (!loadFile)
            {
                _IsBeginDrag = true;
                item.SetEditState(true);
                Singleton<UIAccessoryManager>.InstanceAwake().SetEditState(true);
                SetOtherDontEdit(item.GetSpriteName());
            }
        }
    }

    /// <summary>
    /// Finds the node by ID, searching every scene for a VIP item where the last match wins, and
    /// lets the node run its own recover. A missing node is only logged.
    /// </summary>
    public void RecoverShopAction(ItemAccessoryData item)
    {
        NodeItemAccessory nodeItem = null;
        if (item.IsVip())
        {
            for (int i = 0; i < accessoryLists.Count; ++i)
            {
                NodeItemAccessory found = accessoryLists[i].Find(accessory => accessory.GetID() == item.ID);
                if (!ReferenceEquals(null,found))
                {
                    nodeItem = found;
                }
            }
        }
        else
        {
            nodeItem = accessoryLists[item.scene].Find(accessory => accessory.GetID() == item.ID);
        }
        if (!ReferenceEquals(null,nodeItem))
        {
            nodeItem.BtnRecover();
        }

        Debug.Log("-------RecoverShopAction---------"+item.ID);
    }

    public void ShopPutToScene(ShopAccessoryItem item,AccessStateEnums.StateId _stateId)
    {
        // Raises the full-scene alert when the item's scene already holds more than four non-VIP
        // placed property items.
        if (IsOutofMaxAccessoryValue(item.GetItemAccessoryData().scene))
        {
            Singleton<ApplicationManager>.InstanceAwake().AlertScenceIsFull();
        }
        Singleton<ShopAccessoryManager>.InstanceAwake().DisableHud();
        AddAccessory(item.GetItemAccessoryData(),_stateId);
        // AddAccessory appends a newly created node to the end of the scene's list, so the last
        // entry is saved; passing false for returnNeed skips the limit check.
        SaveAccessoryToScence(accessoryLists[item.GetItemAccessoryData().scene][accessoryLists[item.GetItemAccessoryData().scene].Count - 1],false);
    }

    public void ShopVipPutToScence(ShopAccessoryItem accitem, AccessStateEnums.StateId _stateId)
    {
        Singleton<ShopAccessoryManager>.InstanceAwake().DisableHud();
        AddAccessory(accitem.GetItemAccessoryData(),_stateId);
        // A VIP item without a saved scene is appended to the current scene's list, so that list's
        // last entry is saved.
        SaveAccessoryToScence(accessoryLists[_CurrentScence][accessoryLists[_CurrentScence].Count-1],false);
    }

    //保存配件到场景
    public bool SaveAccessoryToScence(NodeItemAccessory nodeitem,bool returnNeed = false)
    {
        // With returnNeed set, a scene already holding four non-VIP placed items refuses the save
        // and returns false.
        if(returnNeed  && IsOutofMaxAccessoryValue2(_CurrentScence) == true)
            return false;
     
        PlayerData.SaveItemShopAccessory(nodeitem.GetID(),(int)AccessStateEnums.StateId.PutToScence);
        // After the state is saved, a node already in PutToScence is reported to the shop, and a
        // ToBePurchase node is promoted to PutToScence.
        if (nodeitem.GetStateId() == AccessStateEnums.StateId.PutToScence)
        {
             Singleton<ShopAccessoryManager>.InstanceAwake().PutRealAction(nodeitem.LoadData());
        }
        else if (nodeitem.GetStateId() == AccessStateEnums.StateId.ToBePurchase)
        {
              nodeitem.SetStateId(AccessStateEnums.StateId.PutToScence);
        }
        // Persists the cell last stored by SetX and SetY, which the release snap in Update keeps
        // up to date.
        PlayerData.SaveItemShopAccessoryPoi(nodeitem.GetID(),nodeitem.GetX(),nodeitem.GetY());
        
        UpdateProperties();
        return true;
    }

    //回收
    public void Recover(NodeItemAccessory nodeItem)
    {
        // Pools the node, removes it from the scene list holding its ID, saves its state for the
        // shop the same way SaveAllData does, and recomputes the bonuses. The node must be in one
        // of the lists, because key otherwise stays -1 and the dictionary lookup throws.
        Debug.Log("Recover===="+nodeItem.GetStateId()+nodeItem.GetSpriteName());
        nodeItem.SetEnable(false);
        nodeItem.SetEditState(false);
        int key = -1;
        PoolExtension.SetPool(nodeItem.GetPoolId(),nodeItem.transform);
        for (int i = 0; i < accessoryLists.Count; ++i)
        {
            var sceneItems = accessoryLists[i];
            NodeItemAccessory node = sceneItems.Find(accessory => accessory.GetID()== nodeItem.GetID());
            if (!ReferenceEquals(null,node))
            {
                key = i;
            }
        }

        accessoryLists[key].Remove(nodeItem);
       
        if (nodeItem.GetStateId() == AccessStateEnums.StateId.ToBePurchase)
        {
            PlayerData.SaveItemShopAccessory(nodeItem.GetID(),LoadAccessoryIndex(nodeItem.GetStateId()));
        }
        else if (nodeItem.GetStateId() == AccessStateEnums.StateId.PutToScence)
        {
            PlayerData.SaveItemShopAccessory(nodeItem.GetID(),LoadAccessoryIndex(AccessStateEnums.StateId.Recover));
            Singleton<ShopAccessoryManager>.InstanceAwake().Recover(nodeItem.LoadData());
        }
        else if (nodeItem.GetStateId() == AccessStateEnums.StateId.NotReachPurChase)
        {
            PlayerData.SaveItemShopAccessory(nodeItem.GetID(),LoadAccessoryIndex(AccessStateEnums.StateId.ToBePurchase));
        }

      
        UpdateProperties();
        
    }

    /// <summary>
    /// Position of entry 2 in scene 0's list, so that list needs at least three nodes.
    /// </summary>
    public Vector3 LoadAccessoryPosition()
    {
        return accessoryLists[0][2].GetPosition();
    }


    #endregion


    #region 判断
    /// <summary>
    /// Counts non-VIP placed property items in the scene and alerts once there are four or more
    /// (more than MaxAccessoryNumber - 1). SaveAccessoryToScence uses it before a save adds one
    /// more.
    /// </summary>
    public bool IsOutofMaxAccessoryValue2(int scenceIndex)
    {
         List<NodeItemAccessory> items = accessoryLists[scenceIndex];
         List<NodeItemAccessory> resutls = items.FindAll(node =>!node.GetVip() && node.IsPropertyAccessory() && node.GetStateId() == AccessStateEnums.StateId.PutToScence);
         if (resutls.Count > MaxAccessoryNumber - 1)
         {
             Singleton<ApplicationManager>.InstanceAwake().AlertScenceIsFull();
             return true;
         }
         return false;
    }

         /// <summary>
         /// Same count as above, but it only returns true from five items on (more than
         /// MaxAccessoryNumber). ShopPutToScene calls it before adding.
         /// </summary>
         public bool IsOutofMaxAccessoryValue(int scenceIndex)
        {
            List<NodeItemAccessory> items = accessoryLists[scenceIndex];
            List<NodeItemAccessory> resutls = items.FindAll(node =>!node.GetVip() && node.IsPropertyAccessory() && node.GetStateId() == AccessStateEnums.StateId.PutToScence);
            if (resutls.Count > MaxAccessoryNumber)
            {
                Singleton<ApplicationManager>.InstanceAwake().AlertScenceIsFull();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Looks only in the scene named by the item data, and returns null if the ID is not there.
        /// </summary>
        public NodeItemAccessory LoadIsExist(ItemAccessoryData itemData)
        {
            List<NodeItemAccessory> items = accessoryLists[itemData.scene];

            //匹配对应编码的 结果
            return items.Find(item => item.GetID() == itemData.ID);
        }
        
        /// <summary>
        /// Searches every scene and keeps the last match, or null.
        /// </summary>
        public NodeItemAccessory LoadVipExit(ItemAccessoryData itemData)
        {
            NodeItemAccessory found = null;
            for (int i = 0; i < accessoryLists.Count; ++i)
            {

                NodeItemAccessory match = accessoryLists[i].Find(item => item.GetID() == itemData.ID);
                if (!ReferenceEquals(null,match))
                {
                    found= match;
                }

            }
            return found;
        }

        /// <summary>
        /// State to saved flag: ToBePurchase is 0, Recover 1 and PutToScence 2; any other state
        /// also gives 0.
        /// </summary>
        public int LoadAccessoryIndex(AccessStateEnums.StateId _Stateid)
        {
            int index = 0;
            if (_Stateid == AccessStateEnums.StateId.ToBePurchase)
            {
                index = 0;
            }
            else if (_Stateid == AccessStateEnums.StateId.Recover)
            {
                index = 1;
            }
            else if (_Stateid == AccessStateEnums.StateId.PutToScence)
            {
                index = 2;
            }
            return index;
        }

        /// <summary>
        /// Saved flag back to state, the inverse of LoadAccessoryIndex; flags other than 0 to 2
        /// read as ToBePurchase.
        /// </summary>
        public AccessStateEnums.StateId LoadItemProperty(int flag)
        {
            if (flag == 0)
            {
                return AccessStateEnums.StateId.ToBePurchase;
            }
            else if (flag == 1)
            {
                return AccessStateEnums.StateId.Recover;
            }
            else if (flag == 2)
            {
                return AccessStateEnums.StateId.PutToScence;
            }
            return AccessStateEnums.StateId.ToBePurchase;
        }
    #endregion

    /// <summary>
    /// Killing the old handle first means repeated calls leave one pending re-enable, 0.2 s after
    /// the last call.
    /// </summary>
    public void EnableTouch()
    {
        Timing.KillCoroutines(_EnableTouchhandle);
        _EnableTouchhandle = Timing.RunCoroutine(_EnumeratorEnable());
    }

    public void DisableTouch()
    {
        _IsTouchReady = false;
    }
    /// <summary>
    /// After the delay, re-enables touch, restarts the long-press timer and clears the selection,
    /// so input resumes with a fresh press.
    /// </summary>
    IEnumerator<float> _EnumeratorEnable()
    {
        yield return Timing.WaitForSeconds(0.2f);
        _IsTouchReady = true;
        _PreDateTime = Helper.GetUtcTime();
        _NodeComponentInDrag = null;
    }

    public int GetCurrentScene()
    {
        return _CurrentScence;
    }

    /// <summary>
    /// These four getters return the clamped totals from the last UpdateProperties.
    /// </summary>
    public float GetBuffTimes()
    {
        return BuffAddTimesMultiple;
    }
    public float GetOfflineTime()
    {
        return offinelineHours;
    }
    public float GetDropReduce()
    {
        Debug.Log("GetDropReduce"+dropTime);
        return dropTime;
    }
    public float GetDiscount()
    {
        return percentDiscount;
    }

    /// <summary>
    /// A grid cell in cell units, turned into world units by GetRealXPosition and GetRealYPosition.
    /// </summary>
    private class APoint
    {
        public int x;
        public int y;

        public APoint()
        {
        }
        
        public APoint(int x,int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
