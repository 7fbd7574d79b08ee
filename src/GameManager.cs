/*
 * Runs the merge board. Three per-scene arrays of pooled nodes hold every item: scene 0 holds
 * levels 1–10, scene 1 holds 11–20 and scene 2 holds 21–30. Each array is paired with a list of
 * free slot indexes, and storing or clearing a slot also writes that slot's level through
 * PlayerData. Start must build the capacity, current scene, arrays and free lists before LoadBase
 * refills them from saved data. Each frame, Update turns mouse presses into pick, drag and drop. A
 * drop onto a node of the same level calls MergeAction, which tweens the pair together, levels up
 * the target and lets ChangeCatScence send results above level 10 or 20 into the next scene. VIP
 * grades add room capacity and an idle auto-merge timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MEC;

/// <summary>
/// This class use for manage all progress in game
/// </summary>
public class GameManager : Singleton<GameManager>
{

    [SerializeField, Header("Config")]
    private Transform _TransformNode;
    [SerializeField, Header("Config")]
    private Transform _TransformRewardItem;
    [SerializeField, Header("Config")]
    private Transform _TransformStartPosition;
    [SerializeField, Header("Grid")]
    private int _MaxRow;
    [SerializeField, Header("Grid")]
    private int _MaxColumn;
    /// <summary>
    /// Slot count per scene. InitCapacity sets it to _BaseRoomSize and LoadVipState(true) adds the
    /// grade's VIP_Capacity. InitNodes reads it once to size all three arrays, so it must hold its
    /// final value before that call.
    /// </summary>
    [SerializeField, Header("RoomSize")]
    public int SingleMaxroomSize;
    public int _BaseRoomSize;
    [Header("RoomTotalSize")]
    [SerializeField]
    private int RoomTotalSize;
    [SerializeField, Header("Cell")]
    private float _DistanceOffset;
    [SerializeField, Header("Cell")]
    private float _WidthOffset;
    /// <summary>
    /// Pick and drop radius base: a press selects nodes within half of this distance
    /// (GetExactIndexWithPosition), while a drop looks for merge targets within the full distance
    /// (GetIndexWithPosition).
    /// </summary>
    [SerializeField, Header("Cell")]
    private float _HeightOffset;
    [Header("Data")]
    [SerializeField]
    private ItemNodeGroupData _ItemNodeGroupData;
    /// <summary>
    /// Indexed by VIP grade minus one, so grade 1 reads entry 0.
    /// </summary>
    [SerializeField]
    private VipData _vipData;
    [Header("Data")]
    [SerializeField]
    private ItemNodeImage _BaseMovingItemImage;
    [Header("Data")]
    [SerializeField]
    private ItemNodeImage _BaseDisplayItemImage;
    [Header("Animation")]
    [SerializeField]
    private Animation _AnimationEndLine;
    [Header("Animation")]
    [SerializeField]
    private Animation _AnimationCoin;
    [Header("Fx")]
    [SerializeField]
    private ParticleSystem _FxExploseGold;
    [Header("Renderer")]
    [SerializeField]
    private SpriteRenderer _EndLineRenderer;
    [SerializeField]
    private Animator _SpreadAnim;

    /// <summary>
    /// Bounds of the walk area. Drag positions are clamped to them, spawn positions are drawn just
    /// inside them, and they are passed to CatComponent for its movement.
    /// </summary>
    public float _RangeX1 = -5;
    public float _RangeX2 = 5;
    public float _RangeY1 = -5;
    public float _RangeY2 = 5;

    /// <summary>
    /// Buy tier for the highest unlocked level; UpdateHomeBuyCat refreshes it and OnBuyCat reads
    /// its level.
    /// </summary>
    private ItemNodeData _BuyData;

    /// <summary>
    /// Fixed spawn points set in InitConfig: slot 0 uses the first and other slots use the second
    /// until the HowToReduceDropTime tutorial is done.
    /// </summary>
    private Vector3 _TutorialPoi1;
    private Vector3 _TutorialPoi2;
    private Vector3 _DefaultPosition;
    private Vector3 _SetPosition;
    private Vector3 _DragPosition;
    /// <summary>
    /// Distance from the node's centre to the finger at press time, so the dragged node keeps its
    /// grip point instead of jumping under the finger.
    /// </summary>
    private Vector3 _OffsetPosition;
    private Vector3 _SlidePosition;
    private Camera _MainCamera;

    /// <summary>
    /// _IsDrag means the finger moved past the tap threshold, while _IsBeginDrag means a press is
    /// under way.
    /// </summary>
    private bool _IsDrag;
    private bool _IsBeginDrag;
    /// <summary>
    /// False while a merge animation runs; it blocks both input in Update and drag rendering in
    /// LateUpdate.
    /// </summary>
    private bool _IsReady;
    /// <summary>
    /// One-frame handoff: Update sets it when a new drag position is ready and LateUpdate consumes
    /// it.
    /// </summary>
    private bool _IsRenderDrag;
    private bool _IsTouchReady;
    private bool _IsInteractGame;
    /// <summary>
    /// Blocks auto merge while a merge (manual or automatic) has not finished.
    /// </summary>
    private bool _IsMerging;

    private bool _IsSlide;

    /// <summary>
    /// Last slot chosen by GetFreeIndexGrid; the box spawners also overwrite it.
    /// </summary>
    private int _FreeIndexNew;
    private int _PreviousIndexNew;
    private int _LastIndexNew;

    private int _SlideIndex;

    /// <summary>
    /// Slot-indexed node arrays for scenes 0, 1 and 2; a null entry is an empty slot.
    /// </summary>
    private NodeComponent[] _ItemNode;
    private NodeComponent[] _ItemNodeScence2;
    private NodeComponent[] _ItemNodeScence3;
    private NodeComponent _NodeComponentInDrag;
    private NodeComponent _NodeComponentMerge;
    private NodeComponent _NodeComponentBox;
    private NodeComponent _NodeComponentSlide;

    /// <summary>
    /// Free slot indexes per scene. An index should be listed exactly when its array entry is null;
    /// GetFreeIndexGrid drops entries it finds taken.
    /// </summary>
    private List<int> _FreeIndexs;
    private List<int> _FreeIndexScence2;
    private List<int> _FreeIndexScence3;

    private Transform _TransformInDrag;

    private List<SpriteRenderer> _RendererBaseActive;
    /// <summary>
    /// Reward levels that could not be placed for lack of room; LoadRewardCat retries them.
    /// </summary>
    private List<int> _Rewardlevels;

    /// <summary>
    /// Kept in a field so the same delegate instance can be removed again in UnRegisterAction.
    /// </summary>
    private Action<object> HandleStateInteractGame;

    /// <summary>
    /// Countdown that OnUpdateTimeMove restarts every _MaxTimeMove seconds.
    /// </summary>
    private float _MaxTimeMove;
    private float _CurrentProcessTimeMove;

    private int _CurrentScence;

    private bool _IsAccessEditState;

    private CoroutineHandle corAutoMerge;

    /// <summary>
    /// VIP grade; 0 means no VIP, and any value above 0 enables the auto-merge branch in Update.
    /// </summary>
    private int _CurrentVip = 0;


    /// <summary>
    /// Reused buffer for AutoMerge's candidate group.
    /// </summary>
    private List<NodeComponent> autoMergeList;
    /// <summary>
    /// Seconds between auto-merge attempts, taken from the grade's Merge_Time.
    /// </summary>
    private int MaxTimeAutoMerge;
    private float _CurrentAutoMergeTime = 0;
    /// <summary>
    /// Time of the last press; auto merge waits until more than 5 seconds have passed since it.
    /// </summary>
    private DateTime _preActionDateTime;
    /// <summary>
    /// Cursor used by LoadRewardCat while walking the pending list backwards.
    /// </summary>
    private int rewardIndex = -1;
    /// <summary>
    /// Pooled coin-drop effect, fetched once by FxDropCoin and reused afterwards.
    /// </summary>
    private Transform _FxDropCoin;

    private void Start()
    {
        // Gives the idle check in Update a value before the first press happens.
        _preActionDateTime = Helper.GetDefaultUTCTime();
        InitCapacity();
        // Runs before InitNodes because it can enlarge SingleMaxroomSize, which sizes the arrays.
        LoadVipState(true);
        InitCurrentScence();
        InitConfig();
        InitNodes();
        // The arrays are still empty here, so every slot starts free; LoadBase then removes each
        // slot it fills.
        InitFreeList();
        LoadRevenueOffline(true);
        // LoadBase needs the arrays, free lists and _TutorialPoi values from the calls above.
        LoadBase();
        // Runs after LoadBase, so EarningManager receives arrays that already hold the saved
        // nodes.
        LoadIncome();
        UpdateHomeBuyCat();
        UpdateVipAdTime();
        LoadBackgroundMusic();
        RegisterAction();
        if(!this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToPlayGame)){
            this.ExecuteTutorial(TutorialEnums.TutorialId.HowToPlayGame);
        }
    }

    void Update()
    {
        // The move timer ticks even when input is blocked. Input is then blocked while a merge is
        // running, touch is disabled, or accessory edit mode is on.
        OnUpdateTimeMove();
        if (!_IsReady)
        {
            return;
        }
        if (!_IsTouchReady)
        {
            return;
        }
        if (_IsAccessEditState)
        {
            return;
        }
        // Press: picks the node nearest the finger within half a cell height, preferring boxes; an
        // empty spot ends the frame.
        if (!_IsBeginDrag && Input.GetMouseButtonDown(0))
        {
            _SetPosition = ConvertScreenTouchToPosition();
            _PreviousIndexNew = GetExactIndexWithPosition(_CurrentScence,_SetPosition);
            _NodeComponentInDrag = GetNodeInGrid(_PreviousIndexNew);
            if (ReferenceEquals(_NodeComponentInDrag, null))
            {
                return;
            }
            // Until HowToClickBox is done, only boxes can be picked and grid nodes ignore presses.
            if (!Singleton<TutorialManager>.Instance.IsTutorialCompleted(TutorialEnums.TutorialId.HowToClickBox))
            {
                if (_NodeComponentInDrag.GetPoolId() == PoolEnums.PoolId.BaseItemGrid)
                {
                    return;
                }
            }
            // Raises the picked node's layer and lowers all others so it draws on top while held.
            UpDragLayer(_PreviousIndexNew);
            if (_NodeComponentInDrag.GetComponent<CatComponent>() != null)
            {
                _NodeComponentInDrag.GetComponent<CatComponent>().StopMoveTween();
                _NodeComponentInDrag.GetComponent<CatComponent>().ClickIcon();
            }
            _IsBeginDrag = true;
            _TransformInDrag = _NodeComponentInDrag.transform;
            // Example: a press at (1.0, 2.0) on a node at (0.6, 1.5) gives an offset of (0.4,
            // 0.5). With the finger later at (2, 3), LateUpdate places the node at (1.6, 2.5).
            _OffsetPosition = _TransformInDrag.position;
            _OffsetPosition.x = _SetPosition.x - _OffsetPosition.x;
            _OffsetPosition.y = _SetPosition.y - _OffsetPosition.y;
            _OffsetPosition.z = 0f;

            //add for auto merge
            _preActionDateTime = Helper.GetUtcTime();
            return;
        }

        //up,drag
        if (_IsBeginDrag && Input.GetMouseButtonUp(0))
        {
            // Release. A press that never moved past the tap threshold leaves _IsDrag false.
            _IsSlide = false;
            _IsBeginDrag = false;
            // A tap on a box opens it through TouchBusy and also completes the HowToClickBox
            // tutorial.
            if (!_IsDrag && _NodeComponentInDrag != null && _NodeComponentInDrag.GetPoolId() == PoolEnums.PoolId.BaseItemBox)
            {
                _NodeComponentInDrag.TouchBusy();
                //tutorial
                if (!this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToClickBox))
                {
                    this.PostCompletedTutorial(TutorialEnums.TutorialId.HowToClickBox);
                }

                return;
            }
            
            // A box that was dragged stays where it is, because LateUpdate only moves grid nodes;
            // only the drag flag is cleared.
            if(_IsDrag && _NodeComponentInDrag.GetPoolId() == PoolEnums.PoolId.BaseItemBox){
                _IsDrag = false;
                return;
            }

            if (_NodeComponentInDrag.GetPoolId() == PoolEnums.PoolId.BaseItemGrid)
            {
                _NodeComponentInDrag.ResetNormalIcon();
            }

            _IsDrag = false;
            // Finger minus offset gives the dropped node's centre, which is the point searched for
            // a merge target.
            _SetPosition = ConvertScreenTouchToPosition();
            _SetPosition.x = _SetPosition.x - _OffsetPosition.x;
            _SetPosition.y = _SetPosition.y - _OffsetPosition.y;
            _SetPosition.z = _SetPosition.z - _OffsetPosition.z;
            _LastIndexNew = GetIndexWithPosition(_SetPosition, _NodeComponentInDrag);
            _NodeComponentMerge = GetNodeInGrid(_LastIndexNew);
            // UpDragLayer ignores -1, so layers change only when a target was found.
            UpDragLayer(_LastIndexNew);
            // _IsInteractGame comes from the SetStateInteractGame action event. When it is false
            // no merge happens, but the node still resumes walking below.
            if (!ReferenceEquals(_NodeComponentMerge, null) && _IsInteractGame)
            {
                // A node already at the top level (the group size) cannot merge. The alert shows
                // and the node stays where it was dropped.
                if (_NodeComponentInDrag.GetLevel() == _ItemNodeGroupData.GetSize())
                {
                    ApplicationManager.Instance.AlertMaxLevel();
                    return;
                }
                // Example: two level-10 nodes in scene 0 would make level 11, which lives in scene
                // 1, so ChangeScence(11) is true. If scene 1 has no free slot, the alert shows and
                // control falls through to the no-merge handling below.
                if (_NodeComponentMerge.GetLevel() == _NodeComponentInDrag.GetLevel() && ChangeScence(_NodeComponentInDrag.GetLevel() + 1) && !IsFreeIndexGrid(_NodeComponentInDrag.GetLevel() + 1))
                {
                    ApplicationManager.InstanceAwake().AlertNoMorePark();
                }
                else
                {
                    // A merge needs a target below GameConfig._MaxLevelItem, the same level as the
                    // dragged node and a different id, so a node never merges with itself.
                    if (_NodeComponentMerge.GetLevel() < GameConfig._MaxLevelItem && _NodeComponentMerge.GetLevel() == _NodeComponentInDrag.GetLevel() && _NodeComponentMerge.GetId() != _NodeComponentInDrag.GetId())
                    {
                        MergeAction(_NodeComponentInDrag, _NodeComponentMerge);
                        return;
                    }
                }

            }

            // No merge happened: a grid node either snaps back or resumes walking.
            if (_NodeComponentInDrag != null && _NodeComponentInDrag.GetPoolId() == PoolEnums.PoolId.BaseItemGrid)
            {
                // Before HowToMerge is done, the node tweens back over 0.1 s to its fixed tutorial
                // point (slot 0 goes to _TutorialPoi1, others to _TutorialPoi2) and is pinned
                // there when the tween finishes.
                if (!Singleton<TutorialManager>.Instance.IsTutorialCompleted(TutorialEnums.TutorialId.HowToMerge))
                {
                    Debug.Log("---------" + _NodeComponentInDrag.transform.position);
                    _NodeComponentInDrag.transform.DOMove(GetFixPosition(_NodeComponentInDrag.GetIndex()), 0.1f).OnComplete(() =>
                    {
                        Instance._IsReady = true;
                        Instance._NodeComponentInDrag.SetPosition(Instance.GetFixPosition(Instance._NodeComponentInDrag.GetIndex()));
                    });
                    return;
                }
                else
                {
                    // While the HowToClickAddMood tutorial is current, the node is left standing
                    // where it was dropped.
                    if(!Singleton<TutorialManager>.Instance.GetCurTutorialState(TutorialEnums.TutorialId.HowToClickAddMood))
                    {
                        _NodeComponentInDrag.GetComponent<CatComponent>().MoveDelay(_RangeX1, _RangeX2, _RangeY1, _RangeY2);
                    }
                }
                

            }
            return;
        }

        //auto merge
        if(_CurrentVip > 0)
        {
            // The countdown runs only while the last press is more than 5 seconds old, and a press
            // does not reset it. With Merge_Time 3, attempts come every 3 seconds of idle time
            // once the first 5 seconds have passed.
            if (((Helper.GetUtcTime() - _preActionDateTime).TotalSeconds) > 5)
            {
                _CurrentAutoMergeTime -= Time.deltaTime;
                if (_CurrentAutoMergeTime < 0)
                {
                    // An attempt is skipped while a press, drag render or merge is in progress, in
                    // accessory edit state, or when PlayerData._MergeOpen is false. The countdown
                    // restarts either way.
                    if (!_IsBeginDrag && !_IsRenderDrag && !_IsMerging && !Singleton<UIAccessoryManager>.Instance.GetEditState() && PlayerData._MergeOpen)
                    {
                        AutoMerge();
                    }
                    _CurrentAutoMergeTime = MaxTimeAutoMerge;
                }
            }
        }

        // The rest of the frame only tracks a held press.
        if (!_IsBeginDrag)
        {
            return;
        }

        // While the HowToClickAddMood tutorial is current, a held node cannot be dragged.
        if (Singleton<TutorialManager>.Instance.GetCurTutorialState(TutorialEnums.TutorialId.HowToClickAddMood))
        {
            return;
        }

        //move-drag
        _DragPosition = ConvertScreenTouchToPosition();
        _DragPosition.z = 0f;
        // Clamping keeps the dragged node inside the walk bounds.
        _DragPosition = OutofMoveRange(_DragPosition);

        // _SetPosition still holds the press point here. Movement under 0.1 world units counts as
        // a tap; the first larger movement starts the drag and switches the node's icon.
        if (!_IsDrag)
        {
            if (Vector2.Distance(_SetPosition, _DragPosition) < 0.1f)
            {
                return;
            }
            _IsDrag = true;
            if (_NodeComponentInDrag.GetPoolId() == PoolEnums.PoolId.BaseItemGrid)
            {
                _NodeComponentInDrag.GetComponent<CatComponent>().DragIcon();
            }

        }

        // Signals LateUpdate to apply _DragPosition this frame.
        _IsRenderDrag = true;
    }

    /// <summary>
    /// Applies the drag position after every Update has run, so the held node moves once per frame.
    /// Only grid nodes follow the finger; boxes stay put.
    /// </summary>
    void LateUpdate()
    {
        if (!_IsReady)
        {
            return;
        }
        if (!_IsRenderDrag)
        {
            return;
        }
        if (_TransformInDrag.gameObject.GetComponent<NodeComponent>().GetPoolId() == PoolEnums.PoolId.BaseItemGrid)
        {
            // Uses the offset captured at press time so the node keeps its grip point.
            _SetPosition.x = _DragPosition.x - _OffsetPosition.x;
            _SetPosition.y = _DragPosition.y - _OffsetPosition.y;
            _SetPosition.z = _DragPosition.z - _OffsetPosition.z;
            _TransformInDrag.position = _SetPosition;
        }

        _IsRenderDrag = false;
    }

    /// <summary>
    /// Removes the action handler and saves the multi-reward coin time before the singleton base
    /// tears down.
    /// </summary>
    protected override void OnDestroy()
    {
        UnRegisterAction();
        PlayerData.SaveTotalTimeMultiRewardCoins();
        base.OnDestroy();
    }

    /// <summary>
    /// Pausing stores the current UTC time as the last online moment. Resuming recomputes offline
    /// revenue with resetAll false.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            PlayerData._LastTimeOnline = Helper.GetUtcTimeString();
            PlayerData.SaveLastTimeOnline();
        }
        else
        {
            GameManager.InstanceAwake().LoadRevenueOffline(false);
        }
    }
    #region REGISTER ACTION
    private void RegisterAction()
    {
        // Casts the event payload to bool, so the event must be posted with a bool.
        HandleStateInteractGame = (object param) =>
        {
            Instance.OnInteractGame((bool)param);
        };

        this.RegisterActionEvent(ActionEnums.ActionID.SetStateInteractGame, HandleStateInteractGame);
    }
    private void UnRegisterAction()
    {
        this.RemoveActionEvent(ActionEnums.ActionID.SetStateInteractGame, HandleStateInteractGame);
    }
    #endregion REGISTER ACTION
    #region ACTION BEHAVIOUR
    /// <summary>
    /// Merges nodeindrag into nodemerge: the dragged node is consumed and the target is raised one
    /// level. The dragged node's slot is cleared and freed at once, before the animation, so it
    /// counts as free during the tween.
    /// </summary>
    private void MergeAction(NodeComponent nodeindrag, NodeComponent nodemerge, bool autoMerge = false)
    {
        nodemerge.GetComponent<CatComponent>().StopMoveTween();
        SetNodeInGrid(nodeindrag.GetLevel(), nodeindrag.GetIndex(), null);
        SetFreeIndexGrid(_CurrentScence, nodeindrag.GetIndex());
        // ChangeCatScence sets both flags back once the result is placed, which can be only after
        // a scene-change flight.
        _IsReady = false;
        _IsMerging = true;

        FxMergeTwo(autoMerge, nodemerge.transform.position, nodemerge.transform, nodeindrag.transform, () =>
        {
            // The callback runs after a tween, so it skips all work if the manager has been
            // destroyed in the meantime.
            if(Instance == null)
            {
                return;
            }
            // The consumed node goes back to the pool and releases its resources.
            nodeindrag.GetPoolId().SetPool(nodeindrag.transform);
            nodeindrag.GetComponent<CatComponent>().ReleaseResource();
            nodeindrag = null;
            // The target pops in by scaling from 0 to 1 over 0.2 s with OutBack, then resumes
            // walking.
            nodemerge.transform.localScale = Vector3.zero;
            nodemerge.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).OnComplete(() => {
                nodemerge.GetComponent<CatComponent>().MoveDelay(_RangeX1, _RangeX2, _RangeY1, _RangeY2);
            });

            Instance.PlayAudioSound(AudioEnums.SoundId.MergeCompleted);
            
            // Reinitialises the target with the next level's data; the level checks below read
            // GetLevel() after this call.
            nodemerge.Init(Instance._ItemNodeGroupData.GetDataItemWithLevel(nodemerge.GetLevel() + 1));
            nodemerge.GetComponent<CatComponent>().ReadConfigMood();
            // A new record level plays a sound, persists the unlock, reloads the scene config and
            // refreshes the buy tier.
            if (nodemerge.GetLevel() > PlayerData.LastLevelUnlocked)
            {
                this.PlayAudioSound(AudioEnums.SoundId.Congratulation);
                SetUnlockHighItem(nodemerge.GetLevel());
                ScenceManager.InstanceAwake().LoadConfig();
                UpdateHomeBuyCat();
            }
            // Places the result in its scene array, or sends it to the next scene.
            ChangeCatScence(nodemerge.GetLevel(), nodemerge.GetIndex(), nodemerge);

            Instance.FXSunshine(nodemerge.GetPosition());

            // Counters are saved first so that RefreshTaskState reads the new values.
            PlayerData._MergeTimes++;
            PlayerData._AchivementMergeCat++;
            PlayerData.SaveMergeTimes();
            PlayerData.SaveAchivement();
            Singleton<TaskManager>.Instance.RefreshTaskState();


        });
    }
    #endregion ACTION BEHAVIOUR

    #region SCENCE GAME
    /// <summary>
    /// level is the merged node's new level and index is its slot in the current scene. Results of
    /// 11–20 made in scene 0 and of 21–30 made in scene 1 are moved to the next scene; anything
    /// else stays in place.
    /// </summary>
    private void ChangeCatScence(int level, int index, NodeComponent mergeCompont)
    {
        // Example: two level-10 nodes merge in scene 0 into level 11. After a 1 s delay the node
        // flies for 0.3 s to the scene-2 button position while shrinking to half size, and a fresh
        // level-11 node is spawned at once into a free slot of scene 1, hidden because scene 0 is
        // shown.
        if (_CurrentScence == 0 && level > 10 && level <= 20)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Insert(1f, _ItemNode[index].transform.DOMove(ScenceManager.InstanceAwake().GetScence2Position(), 0.3f));
            sequence.Insert(1f, _ItemNode[index].transform.DOScale(0.5f, 0.3f));
            // Both merge paths check IsFreeIndexGrid for the new level's scene before merging, so
            // this normally finds a slot.
            int freeIndexScence2 = GetFreeIndexGrid(level);
            SetBaseItemGrid(_ItemNodeGroupData.GetDataItemWithLevel(level), GetNewPosition(),
                _CurrentScence + 1, freeIndexScence2);
            sequence.OnComplete(() =>
            {
                mergeCompont.GetPoolId().SetPool(mergeCompont.transform);
                mergeCompont.GetComponent<CatComponent>().ReleaseResource();
                // level - 1 maps back to the scene the node came from, so the old slot is cleared
                // and freed there.
                SetNodeInGrid(level - 1, index, null);
                SetFreeIndexGrid(GetScence(level - 1), index);

                // Input resumes only after the flight finishes.
                Instance._IsReady = true;
                _IsMerging = false;
            });
            return;

        }
        // Same flow as above, for results of 21–30 made in scene 1 and sent to scene 2.
        if (_CurrentScence == 1 && level > 20 && level <= 30)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Insert(1f, _ItemNodeScence2[index].transform.DOMove(ScenceManager.InstanceAwake().GetScence3Position(), 0.3f));
            sequence.Insert(1f, _ItemNodeScence2[index].transform.DOScale(0.5f, 0.3f));
            int freeIndexScence3 = GetFreeIndexGrid(level);
            SetBaseItemGrid(_ItemNodeGroupData.GetDataItemWithLevel(level), GetNewPosition(),
                _CurrentScence + 1, freeIndexScence3);
            sequence.OnComplete(() =>
            {
                mergeCompont.GetPoolId().SetPool(mergeCompont.transform);
                mergeCompont.GetComponent<CatComponent>().ReleaseResource();
                SetNodeInGrid(level - 1, index, null);
                SetFreeIndexGrid(GetScence(level - 1), index);

                Instance._IsReady = true;
                _IsMerging = false;
            });
            return;
        }

        //no scence change action
        Instance.SetNodeInGrid(mergeCompont.GetLevel(), mergeCompont.GetIndex(), mergeCompont);
        Instance._IsReady = true;
        _IsMerging = false;
    }
    #endregion SCENCE GAME

    #region INIT
    //vip
    private void InitCapacity()
    {
        // Base capacity; LoadVipState may add to it before the arrays are built.
        SingleMaxroomSize = _BaseRoomSize;
        autoMergeList = new List<NodeComponent>();
    }


    /// <summary>
    /// Grade N reads vipDatas[N - 1]. Grade 0 leaves the capacity and merge timer unchanged, and
    /// the UI is told the grade either way. Passing updateCapacity true has effect on array sizes
    /// only before InitNodes.
    /// </summary>
    public void LoadVipState(bool updateCapacity = false)
    {
        _CurrentVip = Singleton<VipManager>.Instance.LoadCurrentVipGrade();
        Debug.Log("_CurrentVip====" + _CurrentVip);
        if(_CurrentVip > 0)
        {
            VipItem vipItemData = _vipData.vipDatas[_CurrentVip - 1];
            if (updateCapacity)
            {
                SingleMaxroomSize = _BaseRoomSize + vipItemData.VIP_Capacity;
            }
            MaxTimeAutoMerge = vipItemData.Merge_Time;
            // The countdown starts full, so the first attempt waits a whole period.
            _CurrentAutoMergeTime = MaxTimeAutoMerge;
        }
        Singleton<UIGameManager>.Instance.UpdateAutoMerge(_CurrentVip);
    }


    /// <summary>
    /// Finds the lowest level that has at least two walking grid nodes in the current scene.
    /// Example with moving nodes of levels [5, 3, 5, 3] in slots 0 to 3: slot 0 pairs with slot 2
    /// and the ceiling becomes 5; slot 1 pairs with slot 3, replacing the list with [s1, s3]; slots
    /// 2 and 3 are not below 3 and are skipped. Slot 1 is then merged into slot 3.
    /// </summary>
    private void AutoMerge()
    {
        NodeComponent[] currentData = GetCurrentData();
        // The ceiling starts at the top level and shrinks to each paired level, so only a lower
        // level can replace the chosen group.
        int maxLevelInBox = _ItemNodeGroupData.GetSize();
        autoMergeList.Clear();
        for (int i = 0; i < currentData.Length; i++)
        {

            if (ReferenceEquals(null, currentData[i]))
            {
                continue;
            }
            if (currentData[i].GetPoolId() != PoolEnums.PoolId.BaseItemGrid)
            {
                continue;
            }
            // Nodes whose CatComponent reports that they are not moving are skipped on both sides
            // of the pairing.
            if (!currentData[i].GetComponent<CatComponent>().IsMoving())
            {
                continue;
            }
            if (currentData[i].GetLevel() < maxLevelInBox)
            {
                bool start = true;
                for (int j = 0; j < currentData.Length; j++)
                {
                    if (ReferenceEquals(null, currentData[j]))
                    {
                        continue;
                    }
                    if (currentData[j].GetPoolId() != PoolEnums.PoolId.BaseItemGrid)
                    {
                        continue;
                    }
                    if (currentData[i].GetId() == currentData[j].GetId())
                    {
                        continue;
                    }
                    if (!currentData[j].GetComponent<CatComponent>().IsMoving())
                    {
                        continue;
                    }
                    if (currentData[i].GetLevel() == currentData[j].GetLevel())
                    {
                        if (start)
                        {
                            autoMergeList.Clear();
                            autoMergeList.Add(currentData[i]);
                            start = false;
                        }
                        maxLevelInBox = currentData[i].GetLevel();
                        autoMergeList.Add(currentData[j]);
                    }
                }
            }
        }
        // Before merging, the same checks as a manual drop apply: no top-level nodes, and room in
        // the next scene when the result changes scene.
        if (autoMergeList.Count >= 2)
        {
            if (autoMergeList[0].GetLevel() == _ItemNodeGroupData.GetSize())
            {
                return;
            }
            if (ChangeScence(autoMergeList[0].GetLevel() + 1) && !IsFreeIndexGrid(autoMergeList[0].GetLevel() + 1))
            {
                return;
            }
            Vector3 poi1 = autoMergeList[0].transform.position;
            Vector3 poi2 = autoMergeList[1].transform.position;
            float distance = Vector3.Distance(poi1, poi2);
            // Finds the candidate nearest the first one, starting from entry 1; on equal distances
            // the earlier entry wins.
            int index = 1;
            for (int i = 1; i < autoMergeList.Count; i++)
            {
                if (Vector3.Distance(poi1, autoMergeList[i].transform.position) < distance)
                {
                    index = i;
                    distance = Vector3.Distance(poi1, autoMergeList[i].transform.position);
                }
            }
            // The first candidate is consumed into the nearest one, and autoMerge true slows the
            // slide to 0.5 s.
            MergeAction(autoMergeList[0], autoMergeList[index], true);
        }
    }

    /// <summary>
    /// On first launch, writes a level-0 item and its mood at scene 0, slot 0, records the launch
    /// and unlock times, and reports the start to the Android bridge. It then reads every saved
    /// slot of all three scenes, where -1 means empty.
    /// </summary>
    private void LoadBase()
    {
        if (PlayerData.GetFirstLaunch() == -1)
        {
            PlayerData.SaveItemStatic(0, 0, 0);
            PlayerData.SaveMood(_ItemNodeGroupData.GetDataItemWithLevel(0).mood, 0, 0);
            PlayerData.SaveFirstLaunch();
            PlayerData.SaveFirstLaunchTime(Helper.GetUtcTimeString());
            PlayerData.SaveLevelUnlockTime(Helper.GetUtcTimeString());
            Debug.Log("firstlaunch");
            UnityCallAndroid.instance.StartLevel("Cat1");
            UnityCallAndroid.instance.SetPlayerLevel(1);
        }
        for (int i = 0; i < 3; i++)
        {
            // Only slots below the current capacity are read.
            for (int j = 0; j < SingleMaxroomSize; j++)
            {
                int level = PlayerData.LoadLevelItemStatic(i, j);

                if (level == -1)
                {
                    continue;
                }
                ItemNodeData itemData = _ItemNodeGroupData.GetDataItemWithLevel(level);
                
                // Slot 0 always loads at _TutorialPoi1. Other slots use _TutorialPoi2 until
                // HowToReduceDropTime is done, and a random spot after that.
                if (this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToReduceDropTime) && j != 0)
                {
                    SetBaseItemGrid(itemData, GetNewPosition(), i, j, true);
                }
                else
                {
                    SetBaseItemGrid(itemData, (j == 0 ? _TutorialPoi1 : _TutorialPoi2), i, j, true);
                }
                
                // SetBaseItemGrid does not touch the free lists, so the loaded slot is removed
                // from scene i's list here.
                SetUnFreeIndexGrid(i, j);
            }
        }
    }

    private void LoadIncome()
    {
        // Passes the array references themselves, so EarningManager sees later slot changes
        // without being called again.
        EarningManager.InstanceAwake().RegisterItemsDatas(_ItemNode, _ItemNodeScence2, _ItemNodeScence3);
    }

    private void UpdateHomeBuyCat()
    {
        // The buy tier depends on the highest unlocked level and is recomputed after each new
        // unlock.
        _BuyData = _ItemNodeGroupData.GetBuyItemLevel(PlayerData.LastLevelUnlocked);
        UIGameManager.InstanceAwake().InitBuyCat(_BuyData.level, _BuyData.initial_coins,
            _BuyData.initial_coins_unit, _BuyData.ratio);
    }

    public void UpdateVipAdTime()
    {
        // Only the day of the month is compared. Example: a stored day of 14 and today the 15th
        // resets the VIP ad count to 0 and stores 15.
        int currentDay = Helper.GetTime().Day;
        if(currentDay != PlayerData._VipLastAdTimeDay)
        {
            PlayerData._VipAdTimes = 0;
            PlayerData.SaveVipAdTimes();

            PlayerData._VipLastAdTimeDay = currentDay;
            PlayerData.SaveVipLastAdTimeDay();
        }
    }

    /// <summary>
    /// Offline profit is granted only when no tutorial is running, and only after the offline and
    /// earning managers exist.
    /// </summary>
    public void LoadRevenueOffline(bool resetAll)
    {
        if (OfflineManager.InstanceAwake() != null && EarningManager.InstanceAwake() != null)
        {
            Debug.Log("LoadRevenueOffline:" + Singleton<TutorialManager>.Instance.GetTutorialId());
            if (Singleton<TutorialManager>.Instance.GetTutorialId() != TutorialEnums.TutorialId.NoTuTorial)
            {
                return;
            }
            Debug.Log("LoadRevenueOffline:not return");
            OfflineManager.Instance.EnableOfflineProfitCat(resetAll);
        }
    }
    private void LoadBackgroundMusic()
    {
        this.PlayAudioMusic(AudioEnums.MusicId.Background, true, true);
    }

    private void LoadBackgroundSpeedUp()
    {
        this.PlayAudioMusic(AudioEnums.MusicId.Background_SpeedUp, true, true);
    }

    private void InitConfig()
    {
        // _IsReady, _IsTouchReady and _IsInteractGame all start true, so input works as soon as
        // Start finishes.
        _DefaultPosition = _TransformStartPosition.position;
        _MainCamera = Camera.main;
        _IsReady = true;
        _IsTouchReady = true;
        _IsInteractGame = true;
        // Period, in seconds, of the countdown cycled by OnUpdateTimeMove.
        _MaxTimeMove = 5f;
        _CurrentProcessTimeMove = _MaxTimeMove;
        _Rewardlevels = new List<int>();

        _TutorialPoi1 = new Vector3(1.3f, 1.4f, 0);
        _TutorialPoi2 = new Vector3(-1.7f, -0.9f, 0);
    }

    /// <summary>
    /// All three arrays share one length, which the per-index loops elsewhere rely on.
    /// </summary>
    private void InitNodes()
    {
        _ItemNode = new NodeComponent[SingleMaxroomSize];
        _ItemNodeScence2 = new NodeComponent[SingleMaxroomSize];
        _ItemNodeScence3 = new NodeComponent[SingleMaxroomSize];
    }

    /// <summary>
    /// Lists every null slot of each scene. Called on fresh arrays, each list becomes 0 to
    /// SingleMaxroomSize - 1 in order.
    /// </summary>
    private void InitFreeList()
    {
        _FreeIndexs = new List<int>();
        for (int i = 0; i < SingleMaxroomSize; i++)
        {
            if (ReferenceEquals(_ItemNode[i], null))
            {
                _FreeIndexs.Add(i);
            }
        }
        _FreeIndexScence2 = new List<int>();
        for (int i = 0; i < SingleMaxroomSize; i++)
        {
            if (ReferenceEquals(_ItemNodeScence2[i], null))
            {
                _FreeIndexScence2.Add(i);
            }
        }
        _FreeIndexScence3 = new List<int>();
        for (int i = 0; i < SingleMaxroomSize; i++)
        {
            if (ReferenceEquals(_ItemNodeScence3[i], null))
            {
                _FreeIndexScence3.Add(i);
            }
        }
    }

    private void InitBaseActive()
    {
        _RendererBaseActive = new List<SpriteRenderer>();
    }

    private void InitCurrentScence()
    {
        _CurrentScence = PlayerData.LoadCurrentScence();
    }
    #endregion INIT
    /// <summary>
    /// Counts down by frame time and restarts at _MaxTimeMove when it passes zero.
    /// </summary>
    private void OnUpdateTimeMove()
    {
        if (_CurrentProcessTimeMove < 0f)
        {
            return;
        }
        _CurrentProcessTimeMove -= Time.deltaTime;
        if (_CurrentProcessTimeMove < 0f)
        {
            _CurrentProcessTimeMove = 0f;
            _CurrentProcessTimeMove = _MaxTimeMove;
        }
    }
    #region EVENT HANDLE
    //must event
    public void UpdateFreeList()
    {
        // Only the lists are emptied, not the arrays. Until slots are added back, IsFreeIndexGrid
        // reports no room in any scene.
        _FreeIndexScence2.Clear();
        _FreeIndexScence3.Clear();
        _FreeIndexs.Clear();
    }

    /// <summary>
    /// Persists the new highest level and notifies UnlockManager when it exists. Reaching any new
    /// level completes HowToMerge; level 3 or more starts OfflineNotice, and level 5 or more starts
    /// HowToEntryAccessory, each only if not done yet.
    /// </summary>
    public void SetUnlockHighItem(int level)
    {
        PlayerData.LastLevelUnlocked = level;
        PlayerData.SaveUnlockItemLevel();
        if (UnlockManager.Instance != null)
        {
            UnlockManager.Instance.UnlockItemLevel(level);
            UnlockManager.Instance.EnableHud();
        }
        
        //tutorial
        if (!this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToMerge))
        {
            this.PostCompletedTutorial(TutorialEnums.TutorialId.HowToMerge);
        }

        //tutorial source cat Level 3
        if(PlayerData.LastLevelUnlocked >= 3)
        {
            if (!this.IsTutorialCompleted(TutorialEnums.TutorialId.OfflineNotice))
            {
                this.ExecuteTutorial(TutorialEnums.TutorialId.OfflineNotice);
            }
        }
        //tutorial source cat Level 5
        if (PlayerData.LastLevelUnlocked >= 5)
        {
            if (!this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToEntryAccessory))
            {
                this.ExecuteTutorial(TutorialEnums.TutorialId.HowToEntryAccessory);
            }
        }
    }
    /// <summary>
    /// The plain variants also switch AccessoryManager touch; the Only variants change just this
    /// manager's flag. Disabling closes any open message first.
    /// </summary>
    public void EnableTouch()
    {
        _IsTouchReady = true;
        AccessoryManager.InstanceAwake().EnableTouch();
    }
    public void DisableTouch()
    {
        _IsTouchReady = false;
        ApplicationManager.Instance.CloseMessage();
        AccessoryManager.InstanceAwake().DisableTouch();
    }
    public void DisableTouchOnly()
    {
        _IsTouchReady = false;
        ApplicationManager.Instance.CloseMessage();
    }
    public void EnableTouchOnly()
    {
        _IsTouchReady = true;
    }

    //time to time
    public void LoadRewardCat()
    {
        // Retries queued reward levels, walking backwards so RemoveAt never shifts an entry not
        // yet visited. Example: [4, 12] with scene 1 full and room in scene 0 leaves [12].
        if (_Rewardlevels.Count == 0)
        {
            return;
        }
        rewardIndex = _Rewardlevels.Count - 1;

        while (_Rewardlevels.Count != 0 && rewardIndex >= 0)
        {
            if (IsFreeIndexGrid(_Rewardlevels[rewardIndex]))
            {
                SetRandomYellowReward(_Rewardlevels[rewardIndex]);

                Debug.Log("_Rewardlevels:" + _Rewardlevels[rewardIndex]);
                _Rewardlevels.RemoveAt(rewardIndex);
                Debug.Log("_RewardlevelsCout:" + _Rewardlevels.Count);
                
            }
            rewardIndex--;
        }
    }

    private Vector3 GetNewPosition()
    {
        // Each axis is drawn 0.1 inside the walk bounds; the defaults of -5 to 5 give -4.9 to 4.9.
        return new Vector3(UnityEngine.Random.Range(_RangeX1 + 0.1f, _RangeX2 - 0.1f), UnityEngine.Random.Range(_RangeY1 + 0.1f, _RangeY2 - 0.1f), 0);
    }

    #endregion EVENT HANDLE
    #region PUBLIC INTERFACE
    public int GetDropRandomLevel()
    {
        // The drop level is a field of the data for the highest unlocked level.
        return _ItemNodeGroupData.GetDataItemWithLevel(PlayerData.LastLevelUnlocked).drop_level;
    }
    public void SetRandomYellowReward(int rewardLevel)
    {
        // With no room in the level's scene, the level is queued for LoadRewardCat instead of
        // being dropped.
        if (!IsFreeIndexGrid(rewardLevel))
        {
            _Rewardlevels.Add(rewardLevel);
            return;
        }
        _FreeIndexNew = GetFreeIndexGrid(rewardLevel);
        int scenceIndex = GetScence(rewardLevel);
        // GetFreeIndexGrid returns -1 when there is no slot or the picked slot was taken, and then
        // nothing is spawned.
        if (IsOutOfGrid(_FreeIndexNew))
        {
            return;
        }

        Transform tf = PoolEnums.PoolId.BaseItemBox.GetPool(true);
        NodeComponent nodeComponent = tf.GetComponent<NodeComponent>();
        // The box is shown only if its level belongs to the scene currently displayed; it is
        // stored in its level's array.
        nodeComponent.SetEnableOrDisable(_CurrentScence == scenceIndex).SetBusy(false).SetIndex(scenceIndex, _FreeIndexNew)
            .SetPosition(GetNewPosition())
            .Init(_ItemNodeGroupData.GetDataItemWithLevel(rewardLevel));
        tf.GetComponent<BoxBehaviour>().SetIcon(BoxEnums.BoxId.RewardBox);

        SetNodeInGrid(rewardLevel, _FreeIndexNew, nodeComponent);
    }

    /// <summary>
    /// Same spawn as SetRandomYellowReward but with the random-box icon and the drop level, and a
    /// full scene is not queued.
    /// </summary>
    public void SetRandomTouchBoxReward()
    {
        int dropLevel = GetDropRandomLevel();
        _FreeIndexNew = GetFreeIndexGrid(dropLevel);
        int scenceIndex = GetScence(dropLevel);

        if (IsOutOfGrid(_FreeIndexNew))
        {
            return;
        }
        Transform tf = PoolEnums.PoolId.BaseItemBox.GetPool(true);
        NodeComponent nodeComponent = tf.GetComponent<NodeComponent>();
        nodeComponent.SetEnableOrDisable(_CurrentScence == scenceIndex).SetBusy(false).SetIndex(scenceIndex, _FreeIndexNew)
           .SetPosition(GetNewPosition())
            .Init(_ItemNodeGroupData.GetDataItemWithLevel(dropLevel));
        tf.GetComponent<BoxBehaviour>().SetIcon(BoxEnums.BoxId.RandomBox);

        SetNodeInGrid(dropLevel, _FreeIndexNew, nodeComponent);
    }
    /// <summary>
    /// any time player receive a seletable cat, find free position
    /// </summary>
    /// <param name="item_level"></param>
    public void SetBoxReward(int item_level)
    {
        // Until HowToReduceDropTime is done, shop boxes appear at _TutorialPoi2 instead of a
        // random spot.
        _FreeIndexNew = GetFreeIndexGrid(item_level);
        int scenceIndex = GetScence(item_level);
        if (IsOutOfGrid(_FreeIndexNew))
        {
            return;
        }
        Transform tf = PoolEnums.PoolId.BaseItemBox.GetPool(true);
        NodeComponent nodeComponent = tf.GetComponent<NodeComponent>();
        nodeComponent.SetEnableOrDisable(_CurrentScence == scenceIndex).SetBusy(false).SetIndex(scenceIndex, _FreeIndexNew)
            .SetPosition(this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToReduceDropTime) ? GetNewPosition() : _TutorialPoi2)
            .Init(_ItemNodeGroupData.GetDataItemWithLevel(item_level));
        tf.GetComponent<BoxBehaviour>().SetIcon(BoxEnums.BoxId.ShopBox);
        SetNodeInGrid(item_level, _FreeIndexNew, nodeComponent);
    }

    /// <summary>
    /// Any scene index other than 0, 1 or 2 reports false; index is not range checked.
    /// </summary>
    public bool LoadItemIsFree(int scenceIndex, int index)
    {
        if (scenceIndex == 0)
        {
            return ReferenceEquals(_ItemNode[index], null);
        }
        else if (scenceIndex == 1)
        {
            return ReferenceEquals(_ItemNodeScence2[index], null);
        }
        else if (scenceIndex == 2)
        {
            return ReferenceEquals(_ItemNodeScence3[index], null);
        }
        return false;
    }
    //spawn may item config, spawn cat config
    public void SetBaseItemGrid(ItemNodeData itemNodeData, Vector3 position, int scenceIndex, int index, bool isReadFile = false)
    {
        // Spawns a pooled grid node. It does not update the free lists; callers take the slot
        // through GetFreeIndexGrid or SetUnFreeIndexGrid.
        Transform tf = PoolEnums.PoolId.BaseItemGrid.GetPool(true);
        NodeComponent nodeComponent = tf.GetComponent<NodeComponent>();
        nodeComponent.SetEnableOrDisable(_CurrentScence == scenceIndex).SetIndex(scenceIndex, index)
            .SetPosition(position)
            .SetBusy(false)
            .Init(itemNodeData)
            .FXCoin()
            .Mood();
        nodeComponent.GetComponent<CatComponent>().RegisterTimeUpdate();
        // Saved and new nodes differ only in how mood starts, InitMood versus ReadConfigMood. In
        // both cases an active BuffTime starts the speed mood.
        if (isReadFile)
        {
            if(PlayerData.BuffTime > 0)
            {
                nodeComponent.GetComponent<CatComponent>().SetSpeedMood(true);
            }
            else
            {
                nodeComponent.GetComponent<CatComponent>().InitSpeedUp(false);
            }
            nodeComponent.GetComponent<CatComponent>().InitMood();
        }
        else
        {
            if (PlayerData.BuffTime > 0)
            {
                nodeComponent.GetComponent<CatComponent>().SetSpeedMood(true);
            }
            else
            {
                nodeComponent.GetComponent<CatComponent>().InitSpeedUp(false);
            }
            nodeComponent.GetComponent<CatComponent>().ReadConfigMood();
        }

        // itemNodeData.level picks the scene array, and storing it persists the slot's level.
        SetNodeInGrid(itemNodeData.level, index, nodeComponent);
        SetStateInGrid(index, true);

        // Pops the node in from scale 0 to 1.
        FxAppear(tf, null, 0.3f);

        // Nodes start walking only after HowToReduceDropTime is done, which keeps tutorial nodes
        // on their fixed points.
        if (this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToReduceDropTime))
        {
            tf.GetComponent<CatComponent>().StartMove(_RangeX1, _RangeX2, _RangeY1, _RangeY2);
        }
    }





    public void SetEnableNodeIconItem(int level, int xColumn, int yRow)
    {

    }

    public void SetDisableNodeIconItem(int xColumn, int yRow)
    {

    }

    public void SetEnableNodeIconBack(int xColumn, int yRow)
    {

    }

    public void SetDisableNodeIconBack(int xColumn, int yRow)
    {

    }

    public void ForceUnlockAllBoxes()
    {
        // Only scene 0's boxes are opened.
        foreach (NodeComponent nodeCom in _ItemNode)
        {
            if (ReferenceEquals(nodeCom, null))
            {
                continue;
            }
            if (nodeCom.GetPoolId() != PoolEnums.PoolId.BaseItemBox)
            {
                continue;
            }
            nodeCom.TouchBusy();
        }
    }
    public void ShakeCoins()
    {
        // Stopping first makes a call during playback restart the animation from the start.
        if (_AnimationCoin != null && _AnimationCoin.isPlaying)
        {
            _AnimationCoin.Stop();
        }
        if (_AnimationCoin != null)
        {
            _AnimationCoin.Play();
        }
    }
    public void SetNewUnlockCat()
    {

    }
    #endregion PUBLIC INTERFACE

    #region CALLBACK

    private void OnInteractGame(bool state)
    {
        _IsInteractGame = state;
    }
    public void SwitchScence(int CurrentScence)
    {
        // The scene and accessory data change even in edit mode, but visibility and the auto-merge
        // countdown are left alone then; ShowCurrentScenceCats shows the new scene later.
        _CurrentScence = CurrentScence;
        AccessoryManager.InstanceAwake().ChangeAccessoryData(CurrentScence);
        if (GetAccessEditState())
        {
            return;
        }
        _CurrentAutoMergeTime = MaxTimeAutoMerge;
        for (int i = 0; i < SingleMaxroomSize; i++)
        {
            if (!ReferenceEquals(_ItemNode[i], null))
            {
                _ItemNode[i].SetEnableOrDisable(CurrentScence == 0);
            }
            if (!ReferenceEquals(_ItemNodeScence2[i], null))
            {
                _ItemNodeScence2[i].SetEnableOrDisable(CurrentScence == 1);
            }
            if (!ReferenceEquals(_ItemNodeScence3[i], null))
            {
                _ItemNodeScence3[i].SetEnableOrDisable(CurrentScence == 2);
            }
        }
    }

    /// <summary>
    /// Starts speed mood on every grid node in all three scenes (boxes skipped), then starts the
    /// coin-drop effect and the sped-up music. _ItemNode.Length is used for all arrays because they
    /// share one length.
    /// </summary>
    public void FullMood()
    {
        for (int i = 0; i < _ItemNode.Length; i++)
        {
            if (!ReferenceEquals(_ItemNode[i], null) && _ItemNode[i].GetPoolId() != PoolEnums.PoolId.BaseItemBox)
            {
                _ItemNode[i].GetComponent<CatComponent>().SetSpeedMood(true);
            }

            if (!ReferenceEquals(_ItemNodeScence2[i], null) && _ItemNodeScence2[i].GetPoolId() != PoolEnums.PoolId.BaseItemBox)
            {
                _ItemNodeScence2[i].GetComponent<CatComponent>().SetSpeedMood(true);
            }
            if (!ReferenceEquals(_ItemNodeScence3[i], null) && _ItemNodeScence3[i].GetPoolId() != PoolEnums.PoolId.BaseItemBox)
            {
                _ItemNodeScence3[i].GetComponent<CatComponent>().SetSpeedMood(true);
            }
        }
        FxDropCoin();
        LoadBackgroundSpeedUp();
    }
    /// <summary>
    /// Reverses FullMood: normal mood, coin effect returned to the pool, and normal music.
    /// </summary>
    public void ResetMood()
    {
        for (int i = 0; i < _ItemNode.Length; i++)
        {
            if (!ReferenceEquals(_ItemNode[i], null) && _ItemNode[i].GetPoolId() != PoolEnums.PoolId.BaseItemBox)
            {
                _ItemNode[i].GetComponent<CatComponent>().SetSpeedMood(false);
            }

            if (!ReferenceEquals(_ItemNodeScence2[i], null) && _ItemNodeScence2[i].GetPoolId() != PoolEnums.PoolId.BaseItemBox)
            {
                _ItemNodeScence2[i].GetComponent<CatComponent>().SetSpeedMood(false);
            }
            if (!ReferenceEquals(_ItemNodeScence3[i], null) && _ItemNodeScence3[i].GetPoolId() != PoolEnums.PoolId.BaseItemBox)
            {
                _ItemNodeScence3[i].GetComponent<CatComponent>().SetSpeedMood(false);
            }
        }
        FxStopDropCoin();
        LoadBackgroundMusic();
        Debug.Log("resetMood");
    }

    public void OnBuyCat()
    {
        // The buy count is saved even when there is no room and no box is spawned.
        PlayerData.SaveAddBuyTimes(_BuyData.level);
        if (!IsFreeIndexGrid(_BuyData.level))
        {
            return;
        }
        SetBoxReward(_BuyData.level);
        UpdateHomeBuyCat();
    }

    public NodeComponent[] GetCurrentData()
    {
        // Any scene value other than 1 or 2 falls back to scene 0's array.
        if (_CurrentScence == 0)
        {
            return _ItemNode;
        }
        else if (_CurrentScence == 1)
        {
            return _ItemNodeScence2;
        }
        else if (_CurrentScence == 2)
        {
            return _ItemNodeScence3;
        }
        return _ItemNode;
    }

    public Vector3 GetPositionEndLine()
    {
        return new Vector3();
    }

    public Vector3 GetPositionStartLine()
    {
        return new Vector3();
    }

    public Vector3 ConvertScreenTouchToPosition()
    {
        // Input.mousePosition has z 0, so the point lies on the camera's plane; callers that need
        // z 0 set it themselves.
        return _MainCamera.ScreenToWorldPoint(Input.mousePosition);
    }

    public Vector3 GetPositionWithIndex(int index)
    {
        if (_CurrentScence == 0)
        {
            // Writes into the shared _SetPosition field that Update and LateUpdate also use, then
            // returns a copy of it. The slot must hold a node.
            _SetPosition.x = _ItemNode[index].GetPosition().x;
            _SetPosition.y = _ItemNode[index].GetPosition().y;
        }
        else if (_CurrentScence == 1)
        {
            _SetPosition.x = _ItemNodeScence2[index].GetPosition().x;
            _SetPosition.y = _ItemNodeScence2[index].GetPosition().y;
        }
        else if (_CurrentScence == 2)
        {
            _SetPosition.x = _ItemNodeScence3[index].GetPosition().x;
            _SetPosition.y = _ItemNodeScence3[index].GetPosition().y;
        }
        _SetPosition.z = 0;

        return _SetPosition;
    }

    public Vector3 GetFixPosition(int index){
        Debug.Log("GetFixPosition"+index);
        // Mirrors LoadBase: slot 0 maps to _TutorialPoi1 and every other slot to _TutorialPoi2.
        return index == 0 ? _TutorialPoi1 : _TutorialPoi2;
    }

    /// <summary>
    /// Looks for nodes within half a cell height of the touch. The nearest box in range wins and is
    /// kept in _NodeComponentBox; the nearest node of any kind counts only when no box is in range.
    /// </summary>
    public int GetExactIndexWithPosition(int scencenum,Vector3 Poi)
    {
        List<NodeComponent> nodeCache = new List<NodeComponent>();
        List<NodeComponent> nodeCacheBox = new List<NodeComponent>();

        NodeComponent[] currentData = GetCurrentData();
        int result = -1;
        for (int i = 0; i < currentData.Length; i++)
        {
            if (ReferenceEquals(currentData[i], null))
            {
                continue;
            }

            if (Magnitude(Poi, currentData[i].GetPosition()) < _HeightOffset / 2)
            {
                
                nodeCache.Add(currentData[i]);
                if(currentData[i].GetPoolId() == PoolEnums.PoolId.BaseItemBox)
                {
                    nodeCacheBox.Add(currentData[i]);
                }
            }
        }
        // Any box in range beats every grid node, even a closer one.
        if (nodeCacheBox.Count > 0)
        {
            nodeCacheBox.Sort((NodeComponent n1, NodeComponent n2) => Magnitude(Poi, n1.GetPosition()).CompareTo(Magnitude(Poi, n2.GetPosition())));

            _NodeComponentBox = nodeCacheBox[0];
            result = nodeCacheBox[0].GetIndex();
        }
        else if (nodeCache.Count > 0)
        {
            nodeCache.Sort((NodeComponent n1, NodeComponent n2) => Magnitude(Poi, n1.GetPosition()).CompareTo(Magnitude(Poi, n2.GetPosition())));
            result = nodeCache[0].GetIndex();
        }
        return result < 0 ? -1 : result;
    }

    /// <summary>
    /// Merge-target lookup. It ignores boxes and the dragged node itself, and a node of the same
    /// level beats any closer node of another level. selfNode is read for its level once a node is
    /// in range, so callers pass the dragged node.
    /// </summary>
    public int GetIndexWithPosition(Vector3 Poi, NodeComponent selfNode = null)
    {
        NodeComponent[] currentData = GetCurrentData();

        List<NodeComponent> nodeCache = new List<NodeComponent>();
        List<NodeComponent> nodeCacheSameLevel = new List<NodeComponent>();
        int result = -1;
        for (int i = 0; i < currentData.Length; i++)
        {
            if (ReferenceEquals(currentData[i], null) || currentData[i].GetPoolId() != PoolEnums.PoolId.BaseItemGrid 
                || (!ReferenceEquals(selfNode, null) && currentData[i].GetId() == selfNode.GetId()))
            {
                continue;
            }
            if (Magnitude(Poi, currentData[i].GetPosition()) < _HeightOffset)
            {
                if (currentData[i].GetLevel() == selfNode.GetLevel())
                {
                    nodeCacheSameLevel.Add(currentData[i]);
                    continue;
                }
                nodeCache.Add(currentData[i]);

            }
        }


        // The placeholder 0 is replaced below whenever a candidate exists, so only -1 or a real
        // slot index is returned.
        result = nodeCache.Count > 0 ? 0 : -1;
        if (nodeCache.Count > 0)
        {
            nodeCache.Sort((NodeComponent n1, NodeComponent n2) => Magnitude(Poi, n1.GetPosition()).CompareTo(Magnitude(Poi, n2.GetPosition())));
            result = nodeCache[0].GetIndex();

        }

        // Example with _HeightOffset 1: an other-level node at 0.3 and a same-level node at 0.8
        // return the same-level slot.
        if (nodeCacheSameLevel.Count > 0)
        {
            nodeCacheSameLevel.Sort((NodeComponent n1, NodeComponent n2) => Magnitude(Poi, n1.GetPosition()).CompareTo(Magnitude(Poi, n2.GetPosition())));
            result = nodeCacheSameLevel[0].GetIndex();
        }
        return result < 0 ? -1 : result;
    }

    public bool IsOutOfGrid(int index)
    {
        // Valid slots are 0 to SingleMaxroomSize - 1, so -1 from the lookups counts as out of
        // grid.
        if (index < 0 || index >= SingleMaxroomSize)
        {
            return true;
        }
        return false;
    }

    public bool IsExistsNodeInGrid(int index)
    {
        // Checks scene 0 only.
        return _ItemNode[index] != null;
    }

    public void SetNodeInGrid(int level, int index, NodeComponent node)
    {

        // The level picks the array: 1–10 is scene 0, 11–20 is scene 1 and 21–30 is scene 2. A
        // null node persists -1, and levels outside 1–30 (0 included) change nothing.
        if (level >= 1 && level <= 10)
        {
            _ItemNode[index] = node;
            PlayerData.SaveItemStatic(node != null ? node.GetLevel() : -1, 0, index);
        }
        else if (level > 10 && level <= 20)
        {
            _ItemNodeScence2[index] = node;
            PlayerData.SaveItemStatic(node != null ? node.GetLevel() : -1, 1, index);
        }
        else if (level > 20 && level <= 30)
        {
            _ItemNodeScence3[index] = node;
            PlayerData.SaveItemStatic(node != null ? node.GetLevel() : -1, 2, index);
        }

    }

    public void SetStateInGrid(int index, bool isActive)
    {
        if (IsOutOfGrid(index))
        {
            return;
        }
    }

    public NodeComponent GetNodeInGrid(int index)
    {
        // Reads the current scene's array; -1 or any out-of-range index gives null.
        if (!IsOutOfGrid(index))
        {
            if (_CurrentScence == 0)
            {
                return _ItemNode[index];
            }
            else if (_CurrentScence == 1)
            {
                return _ItemNodeScence2[index];
            }
            else if (_CurrentScence == 2)
            {
                return _ItemNodeScence3[index];
            }
        }
        return null;
    }

    public void UpDragLayer(int index)
    {
        // Raises the given slot and lowers every other node in the current scene; an out-of-range
        // index changes nothing.
        if (!IsOutOfGrid(index))
        {
            if (_CurrentScence == 0)
            {
                for (int i = 0; i < SingleMaxroomSize; i++)
                {
                    if (ReferenceEquals(_ItemNode[i], null))
                    {
                        continue;
                    }
                    if (index == i)
                    {
                        _ItemNode[index].UpLayer();
                        continue;
                    }
                    _ItemNode[i].DownLayer();
                }
            }
            else if (_CurrentScence == 1)
            {
                for (int i = 0; i < SingleMaxroomSize; i++)
                {
                    if (ReferenceEquals(_ItemNodeScence2[i], null))
                    {
                        continue;
                    }
                    if (index == i)
                    {
                        _ItemNodeScence2[index].UpLayer();
                        continue;
                    }
                    _ItemNodeScence2[i].DownLayer();
                }
            }
            else if (_CurrentScence == 2)
            {
                for (int i = 0; i < SingleMaxroomSize; i++)
                {
                    if (ReferenceEquals(_ItemNodeScence3[i], null))
                    {
                        continue;
                    }
                    if (index == i)
                    {
                        _ItemNodeScence3[index].UpLayer();
                        continue;
                    }
                    _ItemNodeScence3[i].DownLayer();
                }
            }
        }
    }

    public int GetScence(int level)
    {
        int index = -1;
        // Example: level 15 gives scene 1. Level 0, negative levels and levels above 30 give -1.
        if (level >= 1 && level <= 10)
        {
            index = 0;

        }
        else if (level > 10 && level <= 20)
        {
            index = 1;
        }
        else if (level > 20 && level <= 30)
        {
            index = 2;

        }
        return index;
    }


    public int GetFreeIndexGrid(int level)
    {
        // Picks a random listed slot for the level's scene and clears its saved mood. If that slot
        // is already occupied, it is removed from the list and -1 is returned, so the caller
        // spawns nothing. An empty list or a level outside 1–30 also gives -1.
        _FreeIndexNew = -1;
        if (level >= 1 && level <= 10)
        {
            if (_FreeIndexs.Count == 0)
            {
                return _FreeIndexNew;
            }
            int indexOf = UnityEngine.Random.Range(0, _FreeIndexs.Count);
            if (ReferenceEquals(_ItemNode[_FreeIndexs[indexOf]], null))
            {
                _FreeIndexNew = _FreeIndexs[indexOf];
                PlayerData.SaveMood(-1, 0, _FreeIndexNew);
                _FreeIndexs.RemoveAt(indexOf);
            }
            else
            {
                SetUnFreeIndexGrid(0, _FreeIndexs[indexOf]);
            }
        }
        else if (level > 10 && level <= 20)
        {
            if (_FreeIndexScence2.Count == 0)
            {
                return _FreeIndexNew;
            }
            int indexOf = UnityEngine.Random.Range(0, _FreeIndexScence2.Count);
            if (ReferenceEquals(_ItemNodeScence2[_FreeIndexScence2[indexOf]], null))
            {
                _FreeIndexNew = _FreeIndexScence2[indexOf];
                PlayerData.SaveMood(-1, 1, _FreeIndexNew);
                _FreeIndexScence2.RemoveAt(indexOf);
            }
            else
            {
                SetUnFreeIndexGrid(1, _FreeIndexScence2[indexOf]);
            }
        }
        else if (level >= 21 && level <= 30)
        {
            if (_FreeIndexScence3.Count == 0)
            {
                return _FreeIndexNew;
            }
            int indexOf = UnityEngine.Random.Range(0, _FreeIndexScence3.Count);
            if (ReferenceEquals(_ItemNodeScence3[_FreeIndexScence3[indexOf]], null))
            {
                _FreeIndexNew = _FreeIndexScence3[indexOf];
                PlayerData.SaveMood(-1, 2, _FreeIndexNew);
                _FreeIndexScence3.RemoveAt(indexOf);
            }
            else
            {
                SetUnFreeIndexGrid(2, _FreeIndexScence3[indexOf]);
            }
        }
        return _FreeIndexNew;
    }

    public void SetUnFreeIndexGrid(int scenceNum, int index)
    {
        // Removes only the first matching entry from the scene's free list.
        if (scenceNum == 0)
        {
            for (int i = 0; i < _FreeIndexs.Count; i++)
            {
                if (_FreeIndexs[i] == index)
                {
                    _FreeIndexs.RemoveAt(i);
                    break;
                }
            }
        }
        else if (scenceNum == 1)
        {
            for (int i = 0; i < _FreeIndexScence2.Count; i++)
            {
                if (_FreeIndexScence2[i] == index)
                {
                    _FreeIndexScence2.RemoveAt(i);
                    break;
                }
            }
        }
        else if (scenceNum == 2)
        {
            for (int i = 0; i < _FreeIndexScence3.Count; i++)
            {
                if (_FreeIndexScence3[i] == index)
                {
                    _FreeIndexScence3.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void SetFreeIndexGrid(int scenceIndex, int index)
    {
        // Adds without checking for duplicates, so each slot must be freed exactly once.
        if (scenceIndex == 0)
        {
            _FreeIndexs.Add(index);
        }
        else if (scenceIndex == 1)
        {
            _FreeIndexScence2.Add(index);
        }
        else if (scenceIndex == 2)
        {
            _FreeIndexScence3.Add(index);
        }
    }

    public Vector3 OutofMoveRange(Vector3 position)
    {
        // Example: (7, -6, 2) with the default bounds becomes (5, -5, 0); z is always set to 0.
        return new Vector3(Mathf.Clamp(position.x, _RangeX1, _RangeX2), Mathf.Clamp(position.y, _RangeY1, _RangeY2), 0f);
    }

    public bool IsFreeIndexGrid(int level)
    {
        // True when the scene that holds this level has at least one listed free slot.
        if (level >= 1 && level <= 10)
        {
            return _FreeIndexs.Count > 0;
        }
        else if (level > 10 && level <= 20)
        {
            return _FreeIndexScence2.Count > 0;
        }
        else if (level > 20 && level <= 30)
        {
            return _FreeIndexScence3.Count > 0;
        }
        return false;
    }

    public bool ChangeScence(int level)
    {
        // Example: in scene 0, level 11 gives true because it belongs to scene 1. Levels outside
        // 1–30 give false.
        if (level >= 1 && level <= 10)
        {
            return _CurrentScence != 0;

        }
        else if (level > 10 && level <= 20)
        {
            return _CurrentScence != 1;

        }
        else if (level > 20 && level <= 30)
        {
            return _CurrentScence != 2;
        }
        return false;
    }
    #endregion PUBLIC INTERFACE
    /// <summary>
    /// Returns the first two scene-0 nodes of equal level in slot order, boxes included, or an
    /// empty list.
    /// </summary>
    public List<Transform> GetRandomFreeToUseItemNode()
    {
        List<Transform> tfTotal = new List<Transform>();
        for (int i = 0; i < SingleMaxroomSize; i++)
        {
            NodeComponent node1 = _ItemNode[i];
            if (node1 == null)
            {
                continue;
            }
            for (int j = 0; j < SingleMaxroomSize; j++)
            {
                NodeComponent node2 = _ItemNode[j];
                if (ReferenceEquals(node2, null))
                {
                    continue;
                }
                if (node1.GetId() == node2.GetId())
                {
                    continue;
                }
                if (node1.GetLevel() == node2.GetLevel())
                {
                    tfTotal.Add(node1.transform);
                    tfTotal.Add(node2.transform);
                    return tfTotal;
                }

            }
        }
        return tfTotal;
    }

    /// <summary>
    /// Returns the position of the first box in scene 0, or an empty list.
    /// </summary>
    public List<Vector3> GetRandomBox()
    {
        List<Vector3> positions = new List<Vector3>();
        for (int i = 0; i < SingleMaxroomSize; i++)
        {
            NodeComponent node1 = _ItemNode[i];
            if (node1 == null)
            {
                continue;
            }
            if (node1.GetPoolId() == PoolEnums.PoolId.BaseItemBox)
            {
                positions.Add(node1.GetPosition());
                return positions;
            }
        }
        return positions;
    }

    /// <summary>
    /// Returns the first grid node of scene 0, or an empty list.
    /// </summary>
    public List<Transform> GetRandomCat()
    {
        List<Transform> tfTotal = new List<Transform>();
        for (int i = 0; i < SingleMaxroomSize; i++)
        {
            NodeComponent node1 = _ItemNode[i];
            if (node1 == null)
            {
                continue;
            }
            if (node1.GetPoolId() == PoolEnums.PoolId.BaseItemGrid)
            {
                tfTotal.Add(node1.transform);
                return tfTotal;
            }
        }
        return tfTotal;
    }

    public void FxDropCoin()
    {
        if(_FxDropCoin == null)
        {
            // Fetched once and kept; FxStopDropCoin returns it to the pool, and the next call
            // reactivates the same transform.
            _FxDropCoin = PoolEnums.PoolId.FxDropCoin.GetPool(false);
        }
        if(_FxDropCoin != null)
        {
            _FxDropCoin.transform.position = Vector3.zero;
            _FxDropCoin.gameObject.SetActive(true);
        }
    }

    public void FxStopDropCoin()
    {
        if(_FxDropCoin != null)
        {
            PoolEnums.PoolId.FxDropCoin.SetPool(_FxDropCoin);
        }
    }

    /// <summary>
    /// Finishes any running tweens, then scales the node from 0 to 1 over 0.25 s with OutBack;
    /// OnCompleted runs when that ends.
    /// </summary>
    public void FxAppear(Transform tf, Action OnCompleted, float delayTime)
    {
        tf.DOComplete(true);
        tf.localScale = Vector3.zero;
        Tweener tween = tf.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
        if (OnCompleted != null)
        {
            tween.OnComplete(() =>
            {
                OnCompleted();
            });
        }
    }

    public void FxMergeTwo(bool autoMerge, Vector3 position, Transform tf1, Transform tf2, Action OnCompleted)
    {
        // Running tweens are completed first so both nodes start from settled positions.
        tf1.DOComplete(true);
        tf2.DOComplete(true);
        // Both nodes slide to their midpoint, over 0.5 s for auto merge and 0.2 s otherwise. The
        // callback hangs on tf2's tween, which in MergeAction is the consumed node.
        Tweener tween1 = tf1.DOLocalMove((tf1.transform.position + tf2.transform.position) / 2, autoMerge ? 0.5f : 0.2f);
        Tweener tween2 = tf2.DOLocalMove((tf1.transform.position + tf2.transform.position) / 2, autoMerge ? 0.5f : 0.2f);
        if (OnCompleted != null)
        {
            tween2.OnComplete(() =>
            {
                OnCompleted();
            });
        }
    }



    public void FxExploseGold()
    {
        if (_FxExploseGold != null)
        {
            _FxExploseGold.Play();
        }
    }
    /// <summary>
    /// fx sun shine when merge two cat done
    /// </summary>
    /// <param name="position"></param>
    public void FXSunshine(Vector3 position)
    {
        // The pool may return null, and then no effect is shown.
        Transform fxMergeTf = PoolEnums.PoolId.FxMergeNormal.GetPool(false);
        if (fxMergeTf == null)
        {
            return;
        }
        fxMergeTf.position = position;
        fxMergeTf.gameObject.SetActive(true);
    }

    public void FxStarsExp(Vector3 start_position, Vector3 end_position, Action OnCompleted)
    {
        // Without a pooled effect the callback runs at once, so callers always get it.
        Transform fx = PoolEnums.PoolId.FxStarExp.GetPool(false);
        if (fx == null)
        {
            if (OnCompleted != null)
            {
                OnCompleted();
            }
            return;
        }
        fx.DOComplete(false);
        fx.position = start_position;
        fx.gameObject.SetActive(true);
        Tweener tween = fx.DOMove(end_position, 0.5f);//fly-time
        // After the 0.5 s flight: callback, effect returned to the pool, then a firework at the
        // end point.
        tween.OnComplete(() =>
        {
            if (OnCompleted != null)
            {
                OnCompleted();
            }
            PoolEnums.PoolId.FxStarExp.SetPool(fx);
            GameActionManager.Instance.InstanceFxFireWork(end_position);
        });
    }

    public void FxHappy(Vector3 position)
    {
        Transform fx = PoolEnums.PoolId.FxHappyHeart.GetPool(false);
        fx.position = position;
        fx.gameObject.SetActive(true);
    }

    public float Magnitude(Vector3 v1, Vector3 v2)
    {
        // Converting to Vector2 drops z, so only x and y distance counts.
        return Vector2.Distance(v1, v2);
    }
    #region ACCESSORY MODE
    /// <summary>
    /// Hides the nodes of all three scenes and enters edit mode, which stops input in Update and
    /// visibility changes in SwitchScence.
    /// </summary>
    public void HideCats()
    {
        for (int i = 0; i < SingleMaxroomSize; i++)
        {
            if (!ReferenceEquals(null, _ItemNode[i]))
            {
                _ItemNode[i].SetEnableOrDisable(false);
            }
            if (!ReferenceEquals(null, _ItemNodeScence2[i]))
            {
                _ItemNodeScence2[i].SetEnableOrDisable(false);
            }
            if (!ReferenceEquals(null, _ItemNodeScence3[i]))
            {
                _ItemNodeScence3[i].SetEnableOrDisable(false);
            }
        }
        _IsAccessEditState = true;
    }
    public bool GetAccessEditState()
    {
        return _IsAccessEditState;
    }
    /// <summary>
    /// Shows only the current scene's nodes and leaves edit mode.
    /// </summary>
    public void ShowCurrentScenceCats()
    {
        NodeComponent[] currentData = GetCurrentData();
        for (int i = 0; i < currentData.Length; i++)
        {
            if (!ReferenceEquals(null, currentData[i]))
            {
                currentData[i].SetEnableOrDisable(true);
            }
        }
        _IsAccessEditState = false;
    }
    #endregion ACCESSORY MODE
}
