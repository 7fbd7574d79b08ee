using UnityEngine;

/// <summary>
/// The node of a pooled cat or box on the board: its level data, its room and slot, and its icon.
/// A box (the object carrying BoxBehaviour) opens on a tap and becomes a cat of its level.
/// </summary>
public class NodeComponent : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer _Renderer;
    [SerializeField]
    private ItemNodeImage _ItemNodeImage;
    [Header("Fx")]
    [SerializeField]
    private GameObject _FxCoin;
    [SerializeField]
    private GameObject _FxMood;

    private const int NormalLayer = 0;
    private const int DragLayer = 10;

    private static int _CountId;

    // Set in the constructor, so every copy the pool makes has its own id.
    private int _Id = ++_CountId;
    private PoolEnums.PoolId _PoolId;
    private ItemNodeData _Data;
    private int _Level;
    private int _ScenceIndex;
    private int _Index;
    private bool _IsBusy;
    private bool _IsEnable = true;
    private bool _IsFxCoin;
    private bool _IsFxMood;

    private void Awake()
    {
        _PoolId = GetComponent<BoxBehaviour>() != null ? PoolEnums.PoolId.BaseItemBox : PoolEnums.PoolId.BaseItemGrid;
    }

    /// <summary>
    /// Hides or shows the node while it stays active, so a cat in another room keeps its tweens.
    /// </summary>
    public NodeComponent SetEnableOrDisable(bool isEnable)
    {
        _IsEnable = isEnable;
        _Renderer.enabled = isEnable;
        _FxCoin.SetActive(isEnable && _IsFxCoin);
        _FxMood.SetActive(isEnable && _IsFxMood);
        return this;
    }

    public NodeComponent SetBusy(bool isBusy)
    {
        _IsBusy = isBusy;
        return this;
    }

    public NodeComponent SetIndex(int scenceIndex, int index)
    {
        _ScenceIndex = scenceIndex;
        _Index = index;
        return this;
    }

    public NodeComponent SetPosition(Vector3 position)
    {
        transform.position = position;
        return this;
    }

    /// <summary>
    /// A box keeps the level it opens to; its icon comes from BoxBehaviour.SetIcon.
    /// </summary>
    public NodeComponent Init(ItemNodeData data)
    {
        _Data = data;
        _Level = data.level;
        if (_PoolId == PoolEnums.PoolId.BaseItemGrid)
        {
            ResetNormalIcon();
        }
        return this;
    }

    // The coin badge of an earning cat.
    public NodeComponent FXCoin()
    {
        _IsFxCoin = true;
        _FxCoin.SetActive(_IsEnable);
        return this;
    }

    // The mood bubble of a cat.
    public NodeComponent Mood()
    {
        _IsFxMood = true;
        _FxMood.SetActive(_IsEnable);
        return this;
    }

    public int GetLevel()
    {
        return _Level;
    }

    public int GetId()
    {
        return _Id;
    }

    public int GetIndex()
    {
        return _Index;
    }

    public int GetScenceIndex()
    {
        return _ScenceIndex;
    }

    public ItemNodeData GetData()
    {
        return _Data;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public PoolEnums.PoolId GetPoolId()
    {
        return _PoolId;
    }

    public void SetSprite(Sprite sprite)
    {
        _Renderer.sprite = sprite;
    }

    public void UpLayer()
    {
        _Renderer.sortingOrder = DragLayer;
    }

    public void DownLayer()
    {
        _Renderer.sortingOrder = NormalLayer;
    }

    public void ResetNormalIcon()
    {
        _Renderer.sprite = _ItemNodeImage.GetSpriteWithLevel(_Level);
    }

    /// <summary>
    /// A tapped box opens after ConfigData.Box_Open_Time; taps while it opens are ignored.
    /// </summary>
    public void TouchBusy()
    {
        if (_IsBusy)
        {
            return;
        }
        SetBusy(true);
        Invoke("OpenBox", ConfigData.Box_Open_Time);
    }

    /// <summary>
    /// The box goes back to its pool and a cat of its level takes its room and slot at its place.
    /// The slot stays taken from the free list; SetBaseItemGrid puts the cat over the box in the
    /// room array and saves it.
    /// </summary>
    private void OpenBox()
    {
        _PoolId.SetPool(transform);
        Singleton<GameManager>.Instance.SetBaseItemGrid(_Data, GetPosition(), _ScenceIndex, _Index);
    }
}
