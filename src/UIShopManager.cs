/*
 * Runs a two-tab shop list that scrolls by vertical drag while keeping only eight view objects
 * alive per tab. Init must run first: InitConfig derives the half viewport sizes and top scroll
 * limits, and InitView and InitOther then use them to place the first eight rows and compute the
 * bottom limit. Once EnableHud sets _IsReady, Update samples the pointer and LateUpdate moves the
 * content within its limits. UpdateItem or UpdateOther then re-binds one view that has left the
 * viewport to the next data row. Each item row's payment mode comes from the same ad, Fish2,
 * Fish3, coin or lock rules in InitView, UpdateItem and RefreshItemView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIShopManager : MonoBehaviour {
    [Header ("Camera")]
    [SerializeField]
    private Camera _MainCamera;

    [Header ("UI")]
    [SerializeField]
    private Transform _TransformShop;

    [Header ("Config")]
    [SerializeField]
    private RectTransform _RectContentViewItem;

    [Header ("Config")]
    [SerializeField]
    private RectTransform _RectContentViewOther;

    /// <summary>
    /// Height of one row in content units; together with _Distance it sets the row pitch used by
    /// GetPositionWithIndex and by the scroll limits.
    /// </summary>
    [SerializeField]
    private float _Height;

    /// <summary>
    /// Gap between consecutive rows, added to _Height to get the pitch.
    /// </summary>
    [SerializeField]
    private float _Distance;

    [Header ("Prefab")]
    [SerializeField]
    private UIItemView _UiItemView;

    [SerializeField]
    private UIOtherView _UiOtherView;

    [Header ("Tabs")]
    [SerializeField]
    private RectTransform _TransformTabOther;

    [Header ("Tabs")]
    [SerializeField]
    private RectTransform _TransformTabItem;

    [SerializeField]
    private Transform _TransformTabItemsActive;

    [SerializeField]
    private Transform _TransformTabItemsDeActive;

    [SerializeField]
    private Transform _TransformTabOtherActive;

    [SerializeField]
    private Transform _TransformTabOtherDeActive;

    [Header ("Data")]
    [SerializeField]
    private ItemNodeImage _ItemNodeImage;

    [SerializeField]
    private EquipmentImage _EquipmentImage;

    [SerializeField]
    private ItemShopDetail _ItemShopDetail;

    [SerializeField]
    private ItemNodeGroupData _ItemNodeGroupData;

    [SerializeField]
    private EquipmentGroupData _EquipmentGroupData;

    [SerializeField]
    private ItemDiamondPrices _ItemDiamondPrices;

    [Header ("Language")]
    [SerializeField]
    private Text _LabelShop;

    [SerializeField]
    private Text _LabelItem;

    [SerializeField]
    private Text _LabelOther;

    /// <summary>
    /// Half of the item tab's size, with y widened by one row height in InitConfig; IsOutOfView
    /// treats plus or minus this y as the edge past which a view counts as gone.
    /// </summary>
    private Vector3 _SizeDeltaContentView;
    /// <summary>
    /// Same half-size-plus-one-row extent for the equipment tab, read by IsOutOfViewOther.
    /// </summary>
    private Vector3 _SizeDeltaOtherView;
    /// <summary>
    /// Scratch vector filled and returned by GetPositionWithIndex; Vector3 is a struct, so each
    /// caller gets its own copy.
    /// </summary>
    private Vector3 _StartPosition;

    private bool _IsShopItemEnable;

    private bool _IsShopOtherEnable;

    /// <summary>
    /// Set by Update while the pointer is held and cleared by LateUpdate after it applies one
    /// scroll step.
    /// </summary>
    private bool _IsRenderer;

    private bool _IsBeginDrag;
    private bool _IsDrag;
    /// <summary>
    /// False until EnableHud and again after DisableShop; Update and LateUpdate do nothing while it
    /// is false.
    /// </summary>
    private bool _IsReady;

    private List<UIItemView> _ItemViews;
    private List<UIOtherView> _OtherViews;

    private float _MaxHeightGridsItems = 0f;
    private float _TimeHolder = 0f;

    private float _MaxHeightGridsOther = 0f;

    /// <summary>
    /// Cached local positions of the two content rects; LateUpdate edits these copies and writes
    /// them back instead of reading the rects each frame.
    /// </summary>
    private Vector3 _PositionContentViewItem;
    private Vector3 _PositionContentViewOther;

    /// <summary>
    /// Only y is used from these; x and z are zeroed whenever they are sampled.
    /// </summary>
    private Vector3 _PreviousTouchPosition;
    private Vector3 _LastTouchPosition;

    /// <summary>
    /// Pool size per tab, set to 8 in both InitView and InitOther and used as the wrap point for
    /// the slot indices.
    /// </summary>
    private int _MaxItem;
    private int _MaxLengthDataItem;
    /// <summary>
    /// _FirstIndexItem and _LastIndexItem are the data indices of the top and bottom rows shown,
    /// while _FirstIndexViewItem and _LastIndexViewItem are the pool slots holding those rows. The
    /// slots turn as a ring: after one upward recycle from the start, data runs 1 to 8 while the
    /// first slot is 1 and the last is 0.
    /// </summary>
    private int _FirstIndexItem;
    private int _LastIndexItem;
    private int _FirstIndexViewItem;
    private int _LastIndexViewItem;
    /// <summary>
    /// The same data-index and pool-slot pairs for the equipment tab.
    /// </summary>
    private int _FirstIndexOther;
    private int _LastIndexOther;
    private int _FirstIndexViewOther;
    private int _LastIndexViewOther;
    private int _MaxLengthDataOther;
    private int _MinLevelDiamonds;
    /// <summary>
    /// buy_unlock of the data row for the last unlocked level; item rows at or below this level
    /// show their prices, and higher ones are locked unless Fish2 or Fish3 applies.
    /// </summary>
    private int _MinLevelSeeDetails;

    /// <summary>
    /// Allowed range of the item content's y. The top limit is the lower value, reached when the
    /// first row sits at the top, and the bottom limit is the higher value.
    /// </summary>
    private float _LimitTopPositionGridItem;
    private float _LimitBottomPositionGridItem;

    private float _LimitTopPositionGridOther;
    private float _LimitBottomPositionGridOther;
    private DirectionEnums.DirectionId _DirectionId;

    /// <summary>
    /// Percent from the DiscountBuy ability, added to the accessory discount whenever a coin price
    /// is set.
    /// </summary>
    private float _DiscountPercent;

    /// <summary>
    /// maxBuyUnlock is buy_unlock of the last unlocked level. adPosition is the one level that may
    /// be offered for an ad, rolled as maxBuyUnlock with 20% odds and as maxBuyUnlock - 1
    /// otherwise.
    /// </summary>
    private int maxBuyUnlock;
    private int adPosition;
    // Start is called before the first frame update
    private void Start () {
        // Registers the discount event and loads the current discount once.
        InitEvent ();
    }

    // Update is called once per frame
    private void Update () {
        #region Validations

        if (!_IsReady) {
            return;
        }

        // While ApplicationManager reports IsUpShop, all input is ignored, including presses and
        // releases.
        if (ApplicationManager.Instance.IsUpShop) {
            return;
        }

        #endregion
        // A new press records the start y and clears the direction, then returns, so the press
        // frame itself never scrolls.
        if (!_IsBeginDrag && Input.GetMouseButtonDown (0)) {
            _IsBeginDrag = true;
            _PreviousTouchPosition = ConvertScreenTouchToPosition ();
            _PreviousTouchPosition.x = 0;
            _PreviousTouchPosition.z = 0;

            _TimeHolder = Time.time;
            _DirectionId = DirectionEnums.DirectionId.None;

            return;
        }
        // Release ends the drag without sampling a final position, so the last movement applied is
        // the one from the previous frame.
        if (_IsBeginDrag && Input.GetMouseButtonUp (0)) {
            _IsDrag = false;
            _IsBeginDrag = false;
            return;
        }

        // While the pointer is held, each frame samples the current y and flags LateUpdate, which
        // runs after Update in the same frame, to apply the change.
        if (_IsBeginDrag) {
            _LastTouchPosition = ConvertScreenTouchToPosition ();
            _LastTouchPosition.x = 0;
            _LastTouchPosition.z = 0;
            _IsDrag = true;
            _IsRenderer = true;
        }
    }

    private void LateUpdate () {
        #region Validations

        if (!_IsReady) {
            return;
        }

        if (ApplicationManager.Instance.IsUpShop) {
            return;
        }

        if (!_IsRenderer) {
            return;
        }

        #endregion

        // Only the visible tab scrolls. The item tab is checked first and returns, so the
        // equipment branch runs only when the item tab is off.
        if (_IsShopItemEnable) {
            // The direction tells UpdateItem which edge to recycle: a pointer moving up is Up,
            // which pushes the content up and frees rows at the top.
            if (_LastTouchPosition.y < _PreviousTouchPosition.y) {
                _DirectionId = DirectionEnums.DirectionId.Down;
            } else if (_LastTouchPosition.y > _PreviousTouchPosition.y) {
                _DirectionId = DirectionEnums.DirectionId.Up;
            } else {
                _DirectionId = DirectionEnums.DirectionId.None;
            }

            // World-space pointer travel is scaled by 100 into content units, so a move from y
            // 1.20 to 1.25 adds 5. Copying last into previous makes each frame's delta incremental
            // rather than measured from the press point.
            _PositionContentViewItem.y += ((_LastTouchPosition.y - _PreviousTouchPosition.y) * 100);
            _PreviousTouchPosition.y = _LastTouchPosition.y;

            // Clamps to the range set by InitConfig and InitView; with a top of 500 and a bottom
            // of 6100, a value of 6200 becomes 6100.
            if (_PositionContentViewItem.y < _LimitTopPositionGridItem) {
                _PositionContentViewItem.y = _LimitTopPositionGridItem;
            } else if (_PositionContentViewItem.y > _LimitBottomPositionGridItem) {
                _PositionContentViewItem.y = _LimitBottomPositionGridItem;
            }

            _RectContentViewItem.localPosition = _PositionContentViewItem;
            _IsRenderer = false;
            // At most one view is recycled per LateUpdate, since UpdateItem moves at most one row
            // per call.
            UpdateItem ();
            return;
        }

        if (_IsShopOtherEnable) {
            if (_LastTouchPosition.y < _PreviousTouchPosition.y) {
                _DirectionId = DirectionEnums.DirectionId.Down;
            } else if (_LastTouchPosition.y > _PreviousTouchPosition.y) {
                _DirectionId = DirectionEnums.DirectionId.Up;
            } else {
                _DirectionId = DirectionEnums.DirectionId.None;
            }

            // The same scroll, clamp and recycle steps, applied to the equipment list.
            _PositionContentViewOther.y += ((_LastTouchPosition.y - _PreviousTouchPosition.y) * 100);
            _PreviousTouchPosition.y = _LastTouchPosition.y;

            if (_PositionContentViewOther.y < _LimitTopPositionGridOther) {
                _PositionContentViewOther.y = _LimitTopPositionGridOther;
            } else if (_PositionContentViewOther.y > _LimitBottomPositionGridOther) {
                _PositionContentViewOther.y = _LimitBottomPositionGridOther;
            }

            _RectContentViewOther.localPosition = _PositionContentViewOther;
            _IsRenderer = false;
            UpdateOther ();
        }
    }

    private void OnDestroy () {
        UnInitEvent ();
    }

    /// <summary>
    /// Takes the DiscountBuy percent and reprices the item rows at once; the event argument is not
    /// read.
    /// </summary>
    private void OnUpdateDiscountBuy (object obj) {
        _DiscountPercent = EquipmentManager.Instance.GetPercents (EquipmentEnums.AbilityId.DiscountBuy);
        RefreshItemView ();
    }

    #region Event

    private void InitEvent () {
        this.RegisterActionEvent (ActionEnums.ActionID.UpdateDiscountBuy, OnUpdateDiscountBuy);

        // Called directly with null so the discount is loaded before any event fires.
        OnUpdateDiscountBuy (null);
    }

    private void UnInitEvent () {
        this.RemoveActionEvent (ActionEnums.ActionID.UpdateDiscountBuy, OnUpdateDiscountBuy);
    }

    #endregion

    #region handle

    /// <summary>
    /// Places both content rects so their first row sits at the top of the tab, and records that
    /// position as the top limit. A tab 1000 high gives a half size of 500, content y of 500 and a
    /// top limit of 500; the half size then grows by _Height to 700, so rows up to one row beyond
    /// the edge still count as visible. InitView and InitOther read these sizes, so this must run
    /// before them.
    /// </summary>
    private void InitConfig () {
        #region Init

        if (_RectContentViewItem != null) {
            _PositionContentViewItem = _RectContentViewItem.localPosition;
        }

        if (_RectContentViewOther != null) {
            _PositionContentViewOther = _RectContentViewOther.localPosition;
        }

        _SizeDeltaContentView = _TransformTabItem.sizeDelta;

        _SizeDeltaContentView.y = Math.Abs (_SizeDeltaContentView.y / 2);

        _SizeDeltaContentView.x = Math.Abs (_SizeDeltaContentView.x / 2);

        _PositionContentViewItem.y = _SizeDeltaContentView.y;

        _RectContentViewItem.localPosition = _PositionContentViewItem;

        _LimitTopPositionGridItem = _SizeDeltaContentView.y;

        _SizeDeltaContentView.y += _Height;

        _SizeDeltaOtherView = _TransformTabOther.sizeDelta;

        _SizeDeltaOtherView.y = Math.Abs (_SizeDeltaOtherView.y / 2);

        _SizeDeltaOtherView.x = Math.Abs (_SizeDeltaOtherView.x / 2);

        _PositionContentViewOther.y = _SizeDeltaOtherView.y;

        _RectContentViewOther.localPosition = _PositionContentViewOther;

        _LimitTopPositionGridOther = _SizeDeltaOtherView.y;

        _SizeDeltaOtherView.y += _Height;
        #endregion
    }

    /// <summary>
    /// Rolls adPosition, sets the see-details level, then builds up to eight item rows from data
    /// indices 0 to 7 and prices each one. A null data row is skipped, so no view is created for
    /// it.
    /// </summary>
    private void InitView () {
        #region Init

        ItemNodeData _DataItem = _ItemNodeGroupData.GetDataItemWithLevel (PlayerData.LastLevelUnlocked);

        maxBuyUnlock = _DataItem.buy_unlock;

        if (UnityEngine.Random.Range(0f,1f)< 0.2f){
            adPosition = maxBuyUnlock;
        } 
        else {
            adPosition = maxBuyUnlock - 1;
        }
        
        if (_DataItem != null) {
            _MinLevelSeeDetails = _DataItem.buy_unlock;
        }

        _MaxItem = 8;

        _ItemViews = new List<UIItemView> ();

        _MaxLengthDataItem = _ItemNodeGroupData.GetSize ();

        for (int i = 0; i < _MaxItem; i++) {
            ItemNodeData _Data = _ItemNodeGroupData.GetDataWithIndex (i);

            if (_Data == null) {
                continue;
            }

            GameObject _GameObject = Instantiate (_UiItemView.gameObject, _RectContentViewItem);

            // Unlocked means the player has reached this level; see-details means the level is
            // within buy_unlock of the last unlocked level.
            bool _IsUnlocked = _Data.level <= PlayerData.LastLevelUnlocked;

            bool _IsSeeDetails = _Data.level <= _MinLevelSeeDetails;

            // An ad offer needs all of these: the rolled ad level, a fresh roll under Free_Chance,
            // visible details and a level above 1. IsAdLoad comes last, so the ad plugin is
            // queried only when the other tests pass.
            bool _IsAd = adPosition == _Data.level
                && Random.Range (0f, 1f) < ConfigData.Free_Chance
                && _IsSeeDetails
                && _Data.level > 1
                && IsAdLoad ();

            UIItemView _ItemView = _GameObject.GetComponent<UIItemView> ();

            // Fish2 marks the level one above maxBuyUnlock and Fish3 the level two above, each
            // only if already unlocked. With maxBuyUnlock 5 and a last unlocked level of 7, level
            // 6 is Fish2 and level 7 is Fish3.
            bool _IsFish2 = _IsUnlocked && ((_Data.level-1) == maxBuyUnlock && _Data.level > 2);

            bool _IsFish3 = _IsUnlocked && ((_Data.level-2) == maxBuyUnlock && _Data.level > 3);

            _GameObject.transform.localPosition = GetPositionWithIndex (i);

            _ItemView
                .SetLevel (_Data.level)
                .SetIconItem (_ItemNodeImage.GetSpriteWithLevel (_Data.level))
                .SetIconUnlock (_ItemNodeImage.GetSpriteWithLevel(_Data.level + 4))
                .SetName (_Data.cname);

            // The rules are tried in order, so an ad offer wins over Fish2 and Fish2 over Fish3.
            // Coins apply only to rows none of those claimed, and any row past the see-details
            // level is locked.
            if (_IsAd) {
                _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Ads);
                Debug.Log("ad-----------------");
            }else if (_IsFish2){
                _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Fish2);
                _ItemView.SetFishPrice (PlayerData.LoadFishPrice(_Data.level,_Data.fish_price));
            }else if (_IsFish3){
                _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Fish3);
                _ItemView.SetFishPrice (PlayerData.LoadFishPrice(_Data.level,_Data.fish_price));
            }else if (_IsSeeDetails) {
                // The coin discount is the accessory discount plus the DiscountBuy percent, so 5
                // plus 10 passes 15 to SetPrices.
                float _CoinDiscount = AccessoryManager.InstanceAwake ().GetDiscount () + _DiscountPercent;

                _ItemView
                    .SetPrices (_Data.initial_coins, _Data.initial_coins_unit, _Data.ratio, _CoinDiscount)
                    .SetCurrency (_Data.CurrencyId);
            } else {
                _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Lock);
            }

            _ItemView.UpdateUI (_IsUnlocked, _IsSeeDetails);

            _ItemViews.Add (_GameObject.GetComponent<UIItemView> ());
        }

        // The pool starts by showing data 0 to 7 in slots 0 to 7.
        _FirstIndexViewItem = 0;

        _LastIndexViewItem = _MaxItem - 1;

        _FirstIndexItem = 0;

        _LastIndexItem = _MaxItem - 1;

        // The total list height minus one tab height is the scroll travel. Rows 200 high with 20
        // spacing, 30 rows and a 1000-high tab give 6600 - 1000 = 5600, and a bottom limit of 700
        // + 5600 - 200 = 6100.
        _MaxHeightGridsItems = ((_Height + _Distance) * _MaxLengthDataItem) - _TransformTabItem.sizeDelta.y;

        _LimitBottomPositionGridItem = _SizeDeltaContentView.y + _MaxHeightGridsItems - _Height;
        #endregion
    }

    /// <summary>
    /// Builds up to eight equipment rows from data indices 0 to 7, then sets the same ring indices
    /// and bottom limit as InitView, using the equipment tab's size.
    /// </summary>
    private void InitOther () {
        #region Init

        // _MaxItem is shared with the item tab, and both set it to 8.
        _MaxItem = 8;

        _OtherViews = new List<UIOtherView> ();

        _MaxLengthDataOther = _EquipmentGroupData.GetSize ();

        for (int i = 0; i < _MaxItem; i++) {
            EquipmentData _Data = _EquipmentGroupData.GetDataWithIndex (i);

            if (_Data == null) {
                continue;
            }

            GameObject _GameObject = Instantiate (_UiOtherView.gameObject, _RectContentViewOther);

            _GameObject.transform.localPosition = GetPositionWithIndex (i);

            _GameObject.GetComponent<UIOtherView> ()
                .SetLevel (_Data.Level)
                .SetIconItem (_EquipmentImage.GetSpriteWithAbility (_Data.AbilityId, _Data.Level))
                .SetCurrency (_Data.CurrencyId)
                .SetName (_Data.Name)
                .SetPrices (_Data.Price, _Data.PriceUnit).SetAbility (_Data.AbilityId)
                .SetPercentAbility (_Data.Value)
                .UpdateView ();

            _OtherViews.Add (_GameObject.GetComponent<UIOtherView> ());
        }

        _FirstIndexViewOther = 0;

        _LastIndexViewOther = _MaxItem - 1;

        _FirstIndexOther = 0;

        _LastIndexOther = _MaxItem - 1;

        _MaxHeightGridsOther = ((_Height + _Distance) * _MaxLengthDataOther) - _TransformTabOther.sizeDelta.y;

        _LimitBottomPositionGridOther = (_SizeDeltaOtherView.y) + _MaxHeightGridsOther - _Height;
        #endregion
    }

    /// <summary>
    /// Recycles one item view once the list has scrolled far enough. Going Up, the view in the
    /// first slot is reused for the data row below the last one; going Down, the view in the last
    /// slot is reused for the row above the first. Nothing happens at the end of the data, when the
    /// direction is None, or while the candidate view is still inside the viewport.
    /// </summary>
    public void UpdateItem () {
        switch (_DirectionId) {
            case DirectionEnums.DirectionId.Up:
                // At the end of the data there is no row left to load.
                if (_LastIndexItem >= (_MaxLengthDataItem - 1)) {
                    break;
                }

                // The top view must have left the band of plus or minus _SizeDeltaContentView.y
                // before it is reused, or it would vanish while still on screen.
                if (!IsOutOfView (_ItemViews[_FirstIndexViewItem].transform.localPosition)) {
                    break;
                }

                _FirstIndexItem++;

                _LastIndexItem++;

                ItemNodeData _DataItem = _ItemNodeGroupData.GetDataWithIndex (_LastIndexItem);

                bool _IsUnlocked = _DataItem.level <= PlayerData.LastLevelUnlocked;

                bool _IsSeeDetails = _DataItem.level <= _MinLevelSeeDetails;

                UIItemView _ItemView = _ItemViews[_FirstIndexViewItem];

                bool _IsFish2 = _IsUnlocked && ((_DataItem.level-1) == maxBuyUnlock && _DataItem.level > 2);

                bool _IsFish3 = _IsUnlocked && ((_DataItem.level-2) == maxBuyUnlock && _DataItem.level > 3);

                bool _IsAd = adPosition == _DataItem.level
                    && Random.Range (0f, 1f) < ConfigData.Free_Chance
                    && _IsSeeDetails
                    && _DataItem.level > 1
                    && IsAdLoad ();

                // The recycled view moves to the position of its new data index, just below the
                // current last row.
                _ItemView
                    .SetLevel (_DataItem.level)
                    .SetName (_DataItem.cname)
                    .SetIconItem (_ItemNodeImage.GetSpriteWithLevel (_DataItem.level))
                    .SetIconUnlock (_ItemNodeImage.GetSpriteWithLevel (_DataItem.level + 4))
                    .SetPosition (GetPositionWithIndex (_LastIndexItem));

                if (_IsAd) {
                    _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Ads);
                }else if (_IsFish2){
                    _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Fish2);
                    _ItemView.SetFishPrice (PlayerData.LoadFishPrice(_DataItem.level,_DataItem.fish_price));
                }else if (_IsFish3){
                    _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Fish3);
                    _ItemView.SetFishPrice (PlayerData.LoadFishPrice(_DataItem.level,_DataItem.fish_price));
                }else if (_IsSeeDetails) {
                    float _CoinDiscount = AccessoryManager.InstanceAwake ().GetDiscount () + _DiscountPercent;

                    _ItemView
                        .SetPrices (_DataItem.initial_coins, _DataItem.initial_coins_unit, _DataItem.ratio, _CoinDiscount)
                        .SetCurrency (_DataItem.CurrencyId);

                } else {
                    _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Lock);
                }

                _ItemView.UpdateUI (_IsUnlocked, _IsSeeDetails);

                // Both slot indices step forward and wrap at _MaxItem, so a first slot of 7 and a
                // last slot of 6 become 0 and 7.
                _FirstIndexViewItem++;

                _LastIndexViewItem++;

                if (_LastIndexViewItem == _MaxItem) {
                    _LastIndexViewItem = 0;
                }

                if (_FirstIndexViewItem == _MaxItem) {
                    _FirstIndexViewItem = 0;
                }

                break;
            case DirectionEnums.DirectionId.Down:
                // At data index 0 there is no row above to load.
                if (_FirstIndexItem <= 0) {
                    break;
                }

                if (!IsOutOfView (_ItemViews[_LastIndexViewItem].transform.localPosition)) {
                    break;
                }

                _FirstIndexItem--;

                _LastIndexItem--;

                ItemNodeData _DataItem2 = _ItemNodeGroupData.GetDataWithIndex (_FirstIndexItem);

                bool _IsUnlocked2 = _DataItem2.level <= PlayerData.LastLevelUnlocked;

                bool _IsSeeDetails2 = _DataItem2.level <= _MinLevelSeeDetails;

                // The bottom slot's view is reused for the row above the first.
                UIItemView _ItemView2 = _ItemViews[_LastIndexViewItem];

                bool _IsFish2_2 = _IsUnlocked2 && ((_DataItem2.level-1) == maxBuyUnlock && _DataItem2.level > 2);

                bool _IsFish3_2 = _IsUnlocked2 && ((_DataItem2.level-2) == maxBuyUnlock && _DataItem2.level > 3);

                bool _IsAd2 = adPosition == _DataItem2.level
                    && Random.Range (0f, 1f) < ConfigData.Free_Chance
                    && _IsSeeDetails2
                    && _DataItem2.level > 1
                    && IsAdLoad ();

                _ItemView2
                    .SetLevel (_DataItem2.level)
                    .SetName (_DataItem2.cname)
                    .SetIconItem (_ItemNodeImage.GetSpriteWithLevel (_DataItem2.level))
                    .SetIconUnlock (_ItemNodeImage.GetSpriteWithLevel (_DataItem2.level + 4))
                    .SetPosition (GetPositionWithIndex (_FirstIndexItem));

                if (_IsAd2) {
                    _ItemView2.SetCurrency (CurrencyEnums.CurrencyId.Ads);
                }else if (_IsFish2_2){
                    _ItemView2.SetCurrency (CurrencyEnums.CurrencyId.Fish2);
                    _ItemView2.SetFishPrice (PlayerData.LoadFishPrice(_DataItem2.level,_DataItem2.fish_price));
                }else if (_IsFish3_2){
                    _ItemView2.SetCurrency (CurrencyEnums.CurrencyId.Fish3);
                    _ItemView2.SetFishPrice (PlayerData.LoadFishPrice(_DataItem2.level,_DataItem2.fish_price));
                }else if (_IsSeeDetails2) {
                    float _CoinDiscount = AccessoryManager.InstanceAwake ().GetDiscount () + _DiscountPercent;
                    _ItemView2
                        .SetPrices (_DataItem2.initial_coins, _DataItem2.initial_coins_unit, _DataItem2.ratio, _CoinDiscount)
                        .SetCurrency (_DataItem2.CurrencyId);

                } else {
                    _ItemView2.SetCurrency (CurrencyEnums.CurrencyId.Lock);
                }

                _ItemView2.UpdateUI (_IsUnlocked2, _IsSeeDetails2);

                // Both slot indices step back and wrap to _MaxItem - 1, so a first slot of 0 and a
                // last slot of 7 become 7 and 6.
                _FirstIndexViewItem--;

                _LastIndexViewItem--;

                if (_FirstIndexViewItem == -1) {
                    _FirstIndexViewItem = _MaxItem - 1;
                }

                if (_LastIndexViewItem == -1) {
                    _LastIndexViewItem = _MaxItem - 1;
                }

                break;
        }
    }

    /// <summary>
    /// Equipment counterpart of UpdateItem, with the same end checks, out-of-view test and ring
    /// stepping. Equipment rows carry a fixed price and ability value, so no unlock, ad or fish
    /// rules apply.
    /// </summary>
    private void UpdateOther () {
        switch (_DirectionId) {
            case DirectionEnums.DirectionId.Up:
                if (_LastIndexOther >= (_MaxLengthDataOther - 1)) {
                    break;
                }

                if (!IsOutOfViewOther (_OtherViews[_FirstIndexViewOther].transform.localPosition)) {
                    break;
                }

                _FirstIndexOther++;

                _LastIndexOther++;

                EquipmentData _DataItem = _EquipmentGroupData.GetDataWithIndex (_LastIndexOther);

                _OtherViews[_FirstIndexViewOther]
                    .SetLevel (_DataItem.Level)
                    .SetIconItem (_EquipmentImage.GetSpriteWithAbility (_DataItem.AbilityId, _DataItem.Level))
                    .SetName (_DataItem.Name)
                    .SetCurrency (_DataItem.CurrencyId)
                    .SetPrices (_DataItem.Price, _DataItem.PriceUnit)
                    .SetAbility (_DataItem.AbilityId)
                    .SetPercentAbility (_DataItem.Value)
                    .SetPosition (GetPositionWithIndex (_LastIndexOther))
                    .UpdateView ();

                _FirstIndexViewOther++;

                _LastIndexViewOther++;

                if (_FirstIndexViewOther == _MaxItem) {
                    _FirstIndexViewOther = 0;
                }

                if (_LastIndexViewOther == _MaxItem) {
                    _LastIndexViewOther = 0;
                }

                break;
            case DirectionEnums.DirectionId.Down:
                if (_FirstIndexOther <= 0) {
                    break;
                }

                if (!IsOutOfViewOther (_OtherViews[_LastIndexViewOther].transform.localPosition)) {
                    break;
                }

                _FirstIndexOther--;

                _LastIndexOther--;

                EquipmentData _DataItem2 = _EquipmentGroupData.GetDataWithIndex (_FirstIndexOther);

                _OtherViews[_LastIndexViewOther]
                    .SetLevel (_DataItem2.Level)
                    .SetIconItem (_EquipmentImage.GetSpriteWithAbility (_DataItem2.AbilityId, _DataItem2.Level))
                    .SetName (_DataItem2.Name)
                    .SetCurrency (_DataItem2.CurrencyId)
                    .SetPrices (_DataItem2.Price, _DataItem2.PriceUnit)
                    .SetAbility (_DataItem2.AbilityId)
                    .SetPercentAbility (_DataItem2.Value)
                    .SetPosition (GetPositionWithIndex (_FirstIndexOther))
                    .UpdateView ();

                _FirstIndexViewOther--;

                _LastIndexViewOther--;

                if (_FirstIndexViewOther == -1) {
                    _FirstIndexViewOther = _MaxItem - 1;
                }

                if (_LastIndexViewOther == -1) {
                    _LastIndexViewOther = _MaxItem - 1;
                }
                break;
        }
    }

    /// <summary>
    /// Converts the pointer's screen position through the main camera; callers keep only y.
    /// </summary>
    public Vector3 ConvertScreenTouchToPosition () {
        return _MainCamera.ScreenToWorldPoint (Input.mousePosition);
    }

    /// <summary>
    /// A view is out of view when its y relative to the viewport, local y plus content y, falls
    /// outside plus or minus _SizeDeltaContentView.y. With that extent at 700, row 0 at -100 and
    /// content at 900 give 800, which is out.
    /// </summary>
    public bool IsOutOfView (Vector3 position) {
        return ((position.y + _PositionContentViewItem.y) < -_SizeDeltaContentView.y) ||
            ((position.y + _PositionContentViewItem.y) > _SizeDeltaContentView.y);
    }

    public bool IsOutOfViewOther (Vector3 position) {
        return ((position.y + _PositionContentViewOther.y) < -_SizeDeltaOtherView.y) ||
            ((position.y + _PositionContentViewOther.y) > _SizeDeltaOtherView.y);
    }

    /// <summary>
    /// Gives the row centre for a data index: rows run downward with a pitch of _Height +
    /// _Distance, starting half a row below the top. Height 200, distance 20 and index 3 give -(600
    /// + 60 + 100) = -760.
    /// </summary>
    private Vector3 GetPositionWithIndex (int index) {
        _StartPosition.x = 0;

        _StartPosition.y = -((_Height * index) + (_Distance * index) + (_Height / 2));

        _StartPosition.z = 0;

        return _StartPosition;
    }
    #endregion

    /// <summary>
    /// Order matters: InitConfig computes the sizes and top limits that InitView and InitOther
    /// read, and the item tab is shown first.
    /// </summary>
    public void Init () {
        InitConfig ();

        InitView ();

        InitOther ();

        EnableTabItem ();
    }

    /// <summary>
    /// Hides the shop and clears _IsReady so dragging stops.
    /// </summary>
    public void DisableShop () {
        if (_TransformShop != null) {
            _TransformShop.gameObject.SetActive (false);
        }

        _IsReady = false;
    }

    public void RefreshInteractItemView () {
        for (int i = 0; i < _ItemViews.Count; i++) {
            _ItemViews[i].RefreshInteract ();
        }
    }

    /// <summary>
    /// Re-rolls adPosition and re-prices every pooled item view in place. Data is looked up by each
    /// view's current level rather than by index, and only the payment mode, prices and unlock
    /// state change; positions and icons stay as they are.
    /// </summary>
    public void RefreshItemView () {
        ItemNodeData _DataItem = _ItemNodeGroupData.GetDataItemWithLevel (PlayerData.LastLevelUnlocked);

        maxBuyUnlock = _DataItem.buy_unlock;

        float _Luck = Random.Range (0f, 1f);

        adPosition = _Luck < 0.2f? maxBuyUnlock : maxBuyUnlock - 1;
        
        if (_DataItem != null) {
            _MinLevelSeeDetails = _DataItem.buy_unlock;
        }

        Debug.Log("__MinLevelSeeDetails" + _MinLevelSeeDetails);

        for (int i = 0; i < _ItemViews.Count; i++) {
            UIItemView _ItemView = _ItemViews[i];

            ItemNodeData _Data = _ItemNodeGroupData.GetDataItemWithLevel (_ItemView.GetLevel ());

            bool _IsUnlocked = _Data.level <= PlayerData.LastLevelUnlocked;

            bool _IsSeeDetails = _Data.level <= _MinLevelSeeDetails;

            bool _IsFish2 = _IsUnlocked &&
                ((_Data.level - 1) == maxBuyUnlock && _Data.level > 2);

            bool _IsFish3 = _IsUnlocked &&
                ((_Data.level - 2) == maxBuyUnlock && _Data.level > 3);

            bool _IsAd = adPosition == _Data.level
                && Random.Range (0f, 1f) < ConfigData.Free_Chance
                && _IsSeeDetails
                && _Data.level > 1
                && IsAdLoad ();
            if (_IsAd) {
                _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Ads);
            }else if (_IsFish2){
                _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Fish2);
                _ItemView.SetFishPrice (PlayerData.LoadFishPrice(_Data.level, _Data.fish_price));
            }else if (_IsFish3){
                _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Fish3);
                _ItemView.SetFishPrice (PlayerData.LoadFishPrice(_Data.level, _Data.fish_price));
            }else if (_IsSeeDetails) {
                float _CoinDiscount = AccessoryManager.InstanceAwake ().GetDiscount () + _DiscountPercent;

                _ItemView
                    .SetPrices (_Data.initial_coins, _Data.initial_coins_unit, _Data.ratio, _CoinDiscount)
                    .SetCurrency (_Data.CurrencyId);

            } else {
                _ItemView.SetCurrency (CurrencyEnums.CurrencyId.Lock);
            }

            _ItemView.UpdateUI (_IsUnlocked, _IsSeeDetails);
        }
    }

    /// <summary>
    /// Each equipment view redraws from the values it already holds; no data is reloaded.
    /// </summary>
    public void RefreshOtherView () {
        for (int i = 0; i < _OtherViews.Count; i++) {
            _OtherViews[i].UpdateView ();
        }
    }

    public void RefreshLanguage () {
        _LabelItem.text = ApplicationLanguage.Text_label_item;

        _LabelOther.text = ApplicationLanguage.Text_label_other;

        _LabelShop.text = ApplicationLanguage.Text_label_shop;
    }

    /// <summary>
    /// After closing through ShopManager, a roll at or under AD_Chance requests an AdMob ad.
    /// </summary>
    public void Close () {
        SoundManagerExtension.PlayAudioSound (this, AudioEnums.SoundId.TapOnButton);

        ShopManager.Instance.DisableShop ();

        if (UnityEngine.Random.Range (0f, 1f) <= ConfigData.AD_Chance) {
            UnityCallAndroid.instance.RequestAdmob ();
        }
    }

    /// <summary>
    /// Shows the shop, enables input and refreshes both lists, so ad and fish pricing are rolled
    /// again every time the shop opens.
    /// </summary>
    public void EnableHud () {
        if (_TransformShop != null) {
            _TransformShop.gameObject.SetActive (true);
        }

        _IsReady = true;

        RefreshItemView ();

        RefreshOtherView ();
    }

    /// <summary>
    /// Shows the equipment panel, swaps the tab buttons to their matching active and inactive
    /// states, and points LateUpdate at the equipment list.
    /// </summary>
    public void EnableTabOther () {
        if (_TransformTabOther != null) {
            _TransformTabOther.gameObject.SetActive (true);
        }

        if (_TransformTabItem != null) {
            _TransformTabItem.gameObject.SetActive (false);
        }

        if (_TransformTabItemsActive != null) {
            _TransformTabItemsActive.gameObject.SetActive (false);
        }

        if (_TransformTabItemsDeActive != null) {
            _TransformTabItemsDeActive.gameObject.SetActive (true);
        }

        if (_TransformTabOtherDeActive != null) {
            _TransformTabOtherDeActive.gameObject.SetActive (false);
        }

        if (_TransformTabOtherActive != null) {
            _TransformTabOtherActive.gameObject.SetActive (true);
        }

        _IsShopItemEnable = false;

        _IsShopOtherEnable = true;
    }

    /// <summary>
    /// Mirror of EnableTabOther for the item list.
    /// </summary>
    public void EnableTabItem () {
        if (_TransformTabOther != null) {
            _TransformTabOther.gameObject.SetActive (false);
        }

        if (_TransformTabItem != null) {
            _TransformTabItem.gameObject.SetActive (true);
        }

        if (_TransformTabItemsActive != null) {
            _TransformTabItemsActive.gameObject.SetActive (true);
        }

        if (_TransformTabItemsDeActive != null) {
            _TransformTabItemsDeActive.gameObject.SetActive (false);
        }

        if (_TransformTabOtherDeActive != null) {
            _TransformTabOtherDeActive.gameObject.SetActive (true);
        }

        if (_TransformTabOtherActive != null) {
            _TransformTabOtherActive.gameObject.SetActive (false);
        }

        _IsShopItemEnable = true;

        _IsShopOtherEnable = false;
    }

    public int GetMinLevelSeeDetails () {
        return _MinLevelSeeDetails;
    }

    /// <summary>
    /// Asks UnityCallAndroid to check the reward video, then returns its rewardIsLoad flag as read
    /// right after that call.
    /// </summary>
    public bool IsAdLoad () {
        bool _IsLoaded = false;
        UnityCallAndroid.instance.UnityRewardVideoIsLoad();

        if (UnityCallAndroid.instance.rewardIsLoad){
            _IsLoaded = true;
        }
        return _IsLoaded;
    }

}
