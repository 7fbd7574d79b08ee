using DG.Tweening;
using UnityEngine;

/// <summary>
/// The cat beside its NodeComponent: it wanders inside the range it is given, shows its held icons,
/// and keeps a mood between ConfigData.Min_Mood and Max_Mood, saved per room and slot. Online the
/// mood drops by Online_Time_Consume a second; a tap adds IntervalAddMood; while the fish buff runs
/// the mood stays full and the cat walks faster.
/// </summary>
public class CatComponent : MonoBehaviour
{
    [Header("Data")]
    [SerializeField]
    private ItemNodeImage _ClickItemImage;
    [SerializeField]
    private ItemNodeImage _DragItemImage;
    [Header("Move")]
    [SerializeField]
    private float _Speed = 0.5f;
    [SerializeField]
    private float _SpeedUpRatio = 2f;
    [SerializeField]
    private float _MoveDelayTime = 2f;

    private NodeComponent _NodeComponent;
    private Tweener _MoveTween;
    private bool _IsMoving;
    private bool _IsSpeedUp;
    private int _Mood;
    private float _ConsumeMood;
    private float _RangeX1;
    private float _RangeX2;
    private float _RangeY1;
    private float _RangeY2;

    private void Awake()
    {
        _NodeComponent = GetComponent<NodeComponent>();
    }

    #region MOVE
    public void StartMove(float x1, float x2, float y1, float y2)
    {
        SetRange(x1, x2, y1, y2);
        MoveNext(0f);
    }

    /// <summary>
    /// Wandering starts again after a rest, e.g. when a dragged or merged cat is let go.
    /// </summary>
    public void MoveDelay(float x1, float x2, float y1, float y2)
    {
        SetRange(x1, x2, y1, y2);
        MoveNext(_MoveDelayTime);
    }

    public void StopMoveTween()
    {
        _IsMoving = false;
        if (_MoveTween != null)
        {
            _MoveTween.Kill();
            _MoveTween = null;
        }
    }

    public bool IsMoving()
    {
        return _IsMoving;
    }

    private void SetRange(float x1, float x2, float y1, float y2)
    {
        StopMoveTween();
        _RangeX1 = x1;
        _RangeX2 = x2;
        _RangeY1 = y1;
        _RangeY2 = y2;
        _IsMoving = true;
    }

    /// <summary>
    /// One walk to a random point of the range, then a rest and the next walk.
    /// </summary>
    private void MoveNext(float delay)
    {
        Vector3 target = new Vector3(Random.Range(_RangeX1, _RangeX2), Random.Range(_RangeY1, _RangeY2), 0f);
        float speed = _IsSpeedUp ? _Speed * _SpeedUpRatio : _Speed;
        _MoveTween = transform.DOMove(target, Vector2.Distance(transform.position, target) / speed)
            .SetDelay(delay).SetEase(Ease.Linear).OnComplete(() =>
            {
                MoveNext(_MoveDelayTime);
            });
    }
    #endregion MOVE

    #region ICON
    /// <summary>
    /// A press on the cat: the held icon, more mood, one more click for the ClickCatTimes quest, and
    /// the end of the HowToClickAddMood tutorial.
    /// </summary>
    public void ClickIcon()
    {
        _NodeComponent.SetSprite(_ClickItemImage.GetSpriteWithLevel(_NodeComponent.GetLevel()));
        SetMood(_Mood + ConfigData.IntervalAddMood);
        PlayerData._ClickOnCat++;
        PlayerData.SaveClickOnCat();
        Singleton<TaskManager>.Instance.RefreshTaskState();
        if (Singleton<TutorialManager>.Instance.GetCurTutorialState(TutorialEnums.TutorialId.HowToClickAddMood))
        {
            this.PostCompletedTutorial(TutorialEnums.TutorialId.HowToClickAddMood);
        }
    }

    public void DragIcon()
    {
        _NodeComponent.SetSprite(_DragItemImage.GetSpriteWithLevel(_NodeComponent.GetLevel()));
    }
    #endregion ICON

    #region MOOD
    /// <summary>
    /// A new cat, or one merged up a level: the mood of its level data.
    /// </summary>
    public void ReadConfigMood()
    {
        _ConsumeMood = 0f;
        SetMood(_NodeComponent.GetData().mood);
    }

    /// <summary>
    /// A cat read back from the save: its saved mood, or that of its level when none was saved (-1).
    /// </summary>
    public void InitMood()
    {
        int mood = PlayerData.LoadItemMood(_NodeComponent.GetScenceIndex(), _NodeComponent.GetIndex());
        if (mood == -1)
        {
            ReadConfigMood();
            return;
        }
        _ConsumeMood = 0f;
        SetMood(mood);
    }

    /// <summary>
    /// The fish buff starts (true) or ends (false): the mood fills, and the next walk is faster.
    /// </summary>
    public void SetSpeedMood(bool isSpeedUp)
    {
        _IsSpeedUp = isSpeedUp;
        if (isSpeedUp)
        {
            SetMood(ConfigData.Max_Mood);
        }
    }

    // The state a cat starts with, mood untouched.
    public void InitSpeedUp(bool isSpeedUp)
    {
        _IsSpeedUp = isSpeedUp;
    }

    private void SetMood(int mood)
    {
        _Mood = Mathf.Clamp(_IsSpeedUp ? ConfigData.Max_Mood : mood, ConfigData.Min_Mood, ConfigData.Max_Mood);
        PlayerData.SaveMood(_Mood, _NodeComponent.GetScenceIndex(), _NodeComponent.GetIndex());
    }

    private void OnUpdateTime()
    {
        if (_IsSpeedUp)
        {
            return;
        }
        _ConsumeMood += Time.deltaTime * ConfigData.Online_Time_Consume;
        if (_ConsumeMood < 1f)
        {
            return;
        }
        int consume = (int)_ConsumeMood;
        _ConsumeMood -= consume;
        SetMood(_Mood - consume);
    }
    #endregion MOOD

    /// <summary>
    /// The mood runs down with TimeManager's frames; a pooled copy is registered once.
    /// </summary>
    public void RegisterTimeUpdate()
    {
        Singleton<TimeManager>.Instance.UnregisterTimeUpdate(OnUpdateTime).RegisterTimeUpdate(OnUpdateTime);
    }

    /// <summary>
    /// The cat goes back to its pool: no walk and no mood tick are left running.
    /// </summary>
    public void ReleaseResource()
    {
        StopMoveTween();
        Singleton<TimeManager>.Instance.UnregisterTimeUpdate(OnUpdateTime);
    }
}
