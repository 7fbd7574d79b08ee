/*
 * Shows a tappable bonus object once PlayerData.LastLevelUnlocked reaches _ShowNode, and cycles
 * it: visible, then shrink and hide, then hidden, then reappear. Two MEC coroutines share
 * _ShowBonus: ShowBonus runs the cycle and restarts itself, and ChangeIcon swaps the reward sprite
 * every 0.25 s while the flag is true. Update turns a mouse release inside a rectangle around the
 * object into OpenWheelLucky and sets IsEnable, which blocks taps until ChangeIsEnable or
 * DisableHud clears it. As a dialog it picks a random bonus id, shows the HUD and plays a video or
 * reward ad; completion grants by id, saves the UTC time and closes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using UnityEngine;
using Random = UnityEngine.Random;

public class BonusManager : Singleton<BonusManager>, IDialog
{
    [Header("UI")] 
    [SerializeField] private UIBonusManager _UiBonusManager;
    
    [Header("Data")]
    [SerializeField] private BonusData _BonusData;

    /// <summary>
    /// World object that the cycle scales, shows and hides; its position is the centre of the tap
    /// rectangle.
    /// </summary>
    [SerializeField] private Transform _TransformBonus;

    /// <summary>
    /// Full width and height of the tap rectangle; PostPositionBonusReward applies half of each on
    /// either side of the centre.
    /// </summary>
    [SerializeField] private float _WidthBonusCar;
    [SerializeField] private float _HeightBonusCar;

    /// <summary>
    /// Nothing means no bonus has been picked yet; EnableBonusManager draws one at that point.
    /// </summary>
    private BonusEnums.BonusId _BonusId = BonusEnums.BonusId.Nothing;

    private bool IsEnableBonusReward;

    /// <summary>
    /// True while the wheel or the bonus HUD is open; Update ignores taps until ChangeIsEnable or
    /// DisableHud sets it back to false.
    /// </summary>
    private bool IsEnable = false;

    /// <summary>
    /// Holds the last value passed to OnInteractUI; taps are ignored while it is false.
    /// </summary>
    private bool IsReady = false;

    private Vector3 position_bonus;

    /// <summary>
    /// Seconds the bonus stays hidden between showings.
    /// </summary>
    private int _MaxShowBonusTime = 60;
    /// <summary>
    /// Seconds the bonus stays visible before it shrinks away.
    /// </summary>
    private int _DuringShowBonusTime = 60;
    private int _ShowNode = 6;

    protected override void Awake()
    {
        base.Awake();
        int lastLevel = PlayerData.LastLevelUnlocked;
        
        // Records whether the bonus was already unlocked when this object woke; InitState uses it
        // to choose how the first cycle starts.
        _UnlockedAtStart = lastLevel >= _ShowNode;

    }

    private void InitState(bool _FirstShow)
    {
        _UiBonusManager.Init();   
        
        RegisterAction();
        
        OnInteractUI(true);

        _TransformBonus.gameObject.SetActive(true);
        
        // Unlocked at start: false, so ShowBonus hides the object at once and shows it 60 s later.
        // Unlocked during play: true, so it stays visible 60 s first.
        _ShowBonus = _FirstShow;
        
        InitIEnumerator();
        
        InitChangeIcon();
    }

    private void InitChangeIcon()
    {
        // Killing the old handle first means a restart never leaves two sprite-swapping loops
        // running.
        Timing.KillCoroutines(_ChangeIcon);
        _ChangeIcon = Timing.RunCoroutine(ChangeIcon());
    }

    public void InitIEnumerator()
    {
        Timing.KillCoroutines(_HandleAppearBonus);
        _HandleAppearBonus = Timing.RunCoroutine(ShowBonus());
    }
    
    public IEnumerator<float> ChangeIcon()
    {
        // If accessory editing is already on, the loop never runs and the sprite is left as it is.
        if(UIAccessoryManager.Instance.GetEditState()){
             _ShowBonus = false;
        }

        while (_ShowBonus)
        {
            _IconReward.sprite = _IconChange? _IconFly : _IconNormal;
            _IconChange = !_IconChange;

           
            yield return Timing.WaitForSeconds(0.25f);
            
            // Checked after every 0.25 s wait; entering edit mode ends the swapping and hides the
            // object until ShowBonus next activates it.
            if(UIAccessoryManager.Instance.GetEditState()){
                _ShowBonus = false;
                _TransformBonus.gameObject.SetActive(false);
            }
        }
    }

    private CoroutineHandle _HandleAppearBonus, _ChangeIcon;

    private bool _ShowBonus;

    public IEnumerator<float> ShowBonus()
    {
        // When entered with the flag false (first show off, or ResetState), the visible wait is
        // skipped and the object shrinks at once.
        if (_ShowBonus)
        {
            yield return Timing.WaitForSeconds(_DuringShowBonusTime);
        }

        _ShowBonus = false;


        // The 0.2 s scale tween matches the following 0.2 s wait, so the object is deactivated
        // only after it has shrunk.
        _TransformBonus.DOScale(0f, 0.2f).SetEase(Ease.InBack);
        yield return Timing.WaitForSeconds(0.2f);
        _TransformBonus.gameObject.SetActive(false);

        yield return Timing.WaitForSeconds(_MaxShowBonusTime);

        _TransformBonus.gameObject.SetActive(true);
        // The object was scaled to 0 before hiding, so this tween grows it back from nothing.
        _TransformBonus.DOScale(1f, 0.2f);

        _ShowBonus = true;

        // The fresh ShowBonus starts with _ShowBonus true, so it waits the visible period before
        // the next hide.
        InitIEnumerator();
        
        InitChangeIcon();
    }

    [SerializeField] private Sprite _IconFly, _IconNormal;

    private bool _IconChange;
    
    [SerializeField]
    private SpriteRenderer _IconReward;
    
    private bool _UnlockedAtStart;

    private void Update()
    {
        
        int lastLevel = PlayerData.LastLevelUnlocked;

        if (lastLevel >= _ShowNode && HandleStateInteractUI == null)
        {

            // Runs once: InitState registers the handler and sets IsReady through
            // OnInteractUI(true); later the SetStateInteractUI event alone sets IsReady.
            InitState(_UnlockedAtStart ? false : true);
        }
        
        // Taps count only while the bonus is visible and neither the wheel nor the HUD is open.
        if(!_ShowBonus || IsEnable)
            return;
        if(!IsReady)
            return;
        if (Input.GetMouseButtonUp(0))
        {
            // An open dialog or shop takes the release, so it does not reach the bonus.
            if (Singleton<ApplicationManager>.Instance.IsDialogEnable || Singleton<ApplicationManager>.Instance.IsUpShop)
            {
                return; 
            }
            // The converted point is compared with _TransformBonus.position, so it must be in the
            // same space.
            Vector3 position = Singleton<GameManager>.Instance.ConvertScreenTouchToPosition();
            PostPositionBonusReward(position);

        }
    }
    

    protected override void OnDestroy()
    {
        // Removes the stored delegate so the event stops reaching this object.
        UnRegisterAction();
        base.OnDestroy();
    
        
    }
    
    private static Action<object> _CachedInteractHandler;
    
    private Action<object> HandleStateInteractUI;
    private void RegisterAction()
    {
        // Kept in a field so UnRegisterAction can remove the same delegate, and so Update can tell
        // that InitState has already run.
        this.HandleStateInteractUI = delegate(object param)
        {
            // The event payload is cast to bool; any other type throws InvalidCastException.
            Singleton<global::BonusManager>.Instance.OnInteractUI((bool)param);
        };
        this.RegisterActionEvent(ActionEnums.ActionID.SetStateInteractUI, this.HandleStateInteractUI);

    }

    private void UnRegisterAction()
    {
        this.RemoveActionEvent(ActionEnums.ActionID.SetStateInteractUI, this.HandleStateInteractUI);
    }



    private void RefreshAppearBonusReward()
    {
        
    }

    public void PostPositionBonusReward(Vector3 position)
    {

        if (!_ShowBonus)
        {
            return; }
        
        position_bonus = _TransformBonus.position;
        
        // Open rectangle test with strict bounds. Example: centre (0,0), width 2, height 1 accepts
        // x in (-1,1) and y in (-0.5,0.5), but not the edges.
        if (position.x > position_bonus.x - _WidthBonusCar / 2f && position.x  <  position_bonus.x + _WidthBonusCar / 2f 
                               && position.y> position_bonus.y - _HeightBonusCar / 2f && position.y <position_bonus.y + _HeightBonusCar / 2f)
        {

                Singleton<UIGameManager>.Instance.OpenWheelLucky();

                Debug.Log("OpenWheelLucky");

                // Blocks further taps so the wheel is not opened again while it is showing.
                IsEnable = true;

        }
    }

    public void ResetState()
    {
        // Restarts the cycle in its hidden state: the object shrinks now and reappears after
        // _MaxShowBonusTime.
        _ShowBonus = false;
        InitIEnumerator();
    }

    public void ChangeIsEnable()
    {
        IsEnable = false;
    }

    #region IDialog Functions

    public void EnableBonusManager()
    {
        Singleton<ApplicationManager>.Instance.SetDialog(this);
        EnableHud();
        // A new id is drawn only while the current one is Nothing, so an earlier pick is kept on
        // later openings.
        if (_BonusId == BonusEnums.BonusId.Nothing)
        {
            RandomBonus();
        }

        _UiBonusManager.SetIcon(_BonusData.GetIcon(_BonusId));
    }

    public void DisableBonusManager()
    { 
        Singleton<ApplicationManager>.Instance.UnSetDialog(this);
        DisableHud();
    }

    public void EnableHud()
    {
        _UiBonusManager.EnableHud();
        Singleton<UIGameManager>.Instance.EnableHubCoins();
        // Set here as well, so taps on the world bonus are ignored while the HUD is open.
        IsEnable = true;
    }

    public void DisableHud()
    {
        _UiBonusManager.Close();
        // Restores touch and the level hub, and clears IsEnable so the bonus can be tapped again.
        Singleton<GameManager>.Instance.EnableTouch();
        Singleton<UIGameManager>.Instance.EnableHubLevel();
        IsEnable = false;
    }

    #endregion

    #region Main Functions

    public void RandomBonus()
    {
        _BonusId = _BonusData.GetRandomBonus();
    }

    public void WatchAdsForReward()
    {
        switch (_BonusId)
        {
            // A random box needs a free grid slot; without one the player is alerted and no ad is
            // shown.
            case BonusEnums.BonusId.RandomBox:
                if (!Singleton<GameManager>.Instance.IsFreeIndexGrid(-1))
                {
                    Singleton<ApplicationManager>.Instance.AlertNoMorePark();
                    return;
                }
                
                break;
            default:
                break;
        }

        // Tries a video ad first and falls back to a reward ad. Each unavailable type is
        // refreshed, and if both are unavailable the player is alerted.
        if (this.IsVideoAvailable())
        {
            this.ExecuteVideoAds(Singleton<BonusManager>.Instance.OnWatchAdsCompleted);
        }
        else
        {
            this.RefreshVideo();
            if (this.IsRewardVideoAvailable())
            {
                this.ExecuteRewardAds(Singleton<BonusManager>.Instance.OnWatchAdsCompleted);
            }
            else
            {
                this.RefreshRewardVideo();
                Singleton<ApplicationManager>.Instance.AlertNoAdsAvailable();
            }
        }
    }

    private void OnInteractUI(bool state)
    {
        IsReady = state;
    }
    
    #endregion

    #region Events

    private void OnWatchAdsCompleted()
    {
        // Ids without a case, Nothing included, grant nothing, but the time is still saved and the
        // dialog still closes.
        switch (_BonusId)
        {
            case BonusEnums.BonusId.FreeDiamonds:

                OnGetDiamonds();
                break;
            case BonusEnums.BonusId.RandomBox:
                OnGetBox();
                break;

            case BonusEnums.BonusId.X5RewardCoins:
               
                OnGetX5RewardCoins();

                break;
        }

        // Saved as a UTC string that _EnumeratorAppearBonus later parses with DateTime.Parse.
        PlayerData._LastTimeAppearBonusReward = Helper.GetUtcTimeString();
        PlayerData.SaveLastTimeAppearBonusReward();

        RefreshAppearBonusReward();

        DisableBonusManager();
    }
    
    #endregion

    #region Reward Functions

    
    

    private void OnGetBox()
    {
        
    }

    

    private void OnGetX5RewardCoins()
    {
        
    }

    private void OnGetDiamonds()
    {
        
    }

    #endregion


    private IEnumerator<float> _EnumeratorAppearBonus()
    {
        // Seconds left until 180 s after the saved time. Example: saved 60 s ago gives -60 + 180 =
        // 120 s.
        double total_Time = (DateTime.Parse(PlayerData._LastTimeAppearBonusReward) - Helper.GetUtcTime()).TotalSeconds +
                            180;
        // A time more than 180 s past gives a negative wait, which is clamped so the bonus returns
        // immediately.
        if (total_Time < 0)
        {
            total_Time = 0;
        }

        

        IsEnableBonusReward = false;


        _TransformBonus.DOScale(0f, 0.2f).SetEase(Ease.InBack);
        yield return Timing.WaitForSeconds(0.2f);
        _TransformBonus.gameObject.SetActive(false);


        yield return Timing.WaitForSeconds((float)total_Time);
        _TransformBonus.gameObject.SetActive(true);
        _TransformBonus.DOComplete();
        _TransformBonus.DOScale(1.2f, 0.2f);
        _TransformBonus.localScale = Vector.Vector3Zero;
        IsEnableBonusReward = true;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            RefreshAppearBonusReward();
        }
    }
}
