/*
 * Drives the main game HUD. It shows coins, fish count, the buff multiplier and the price of the
 * next cat, and runs the countdown that drops a free reward cat onto the grid. Start reads config
 * and saved player data, registers OnUpdateTime with TimeManager and subscribes handlers to action
 * events; OnDestroy removes both, using the same stored delegate fields. Each tick lowers
 * _CurrentProcessTimeGetReward, and when it passes zero GetReward places a reward and restarts the
 * timer; taps on the drop button shorten the wait. Every Open* handler returns early unless
 * _IsInteractReady is set, and the SetStateInteractUI event toggles that flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MEC;

public class UIGameManager : Singleton<UIGameManager>
{
	[Header("UI")]
	[SerializeField]
	private Text _TextDiamonds;

	[SerializeField]
	private Text _TextCoins;

	[SerializeField]
	private TextMesh _TextProfitPerSec;

	[SerializeField]
	private Image _ImageProcessTimeGetReward;

	[SerializeField]
	private Text _TextProcessTimeGetReward;

	[SerializeField]
	private Text _TextFull;

	[Header("Level Hub")]
	[SerializeField]
	private Image _LevelProcess;

	[Header("Speed Up")]
	[SerializeField]
	private Text _TextSpeedUp;

	[Header("Hub")]
	[SerializeField]
	private Transform _TransformHubCoin;

	[SerializeField]
	private Transform _TransformHubLevel;

	[SerializeField]
	private Transform _TransformHubDiamonds;

	[SerializeField]
	private Transform _TransformHubCoca;

	[SerializeField]
	private Transform _TransformFeed;

	[SerializeField]
	private Transform _TransfromTop;

	[SerializeField]
	private Transform _TransformBottom;

	[SerializeField]
	private Transform _TransformBuff;

	[SerializeField]
	private Transform TransformEdit;

	[SerializeField]
	private Transform _TransformTask;

	[SerializeField]
	private Transform _TransListTask;

	[SerializeField]
	private Transform _TransfromAddTestCoin;

	[SerializeField]
	private Transform _TransformAddTestFish;

	[SerializeField]
	private Transform _TransformAddCoin1;

	[SerializeField]
	private Transform _TransformAddCoins;


	[Header("Level")]
	[SerializeField]
	private Text _TextExp;

	[Header("BuffTime")]
	[SerializeField]
	private Text _TextBuffTime;
	[SerializeField]
	private Transform _BuffTime;
	[SerializeField]
	private Transform _TransSpeedUp;
	[SerializeField]
	private Text _TextCoinMultiple;
	[SerializeField]
	private Text _TextFishNumber;
	[SerializeField]
	private Transform _TransBottomFunction;

	[Header("BuyCat")]
	[SerializeField]
	private SpriteRenderer SpriteRenderCatIcon;

	[SerializeField]
	private Text _TextPrice;

	[SerializeField]
	private Button _BtnBuyCat;

	[SerializeField]
	private Button _BtnTimeDropCat;

	[SerializeField]
	private GameObject _BtnHotGifButton;

	[SerializeField]
	private GameObject _BtnLuckyCat;

	[SerializeField]
	private GameObject _BtnAccessory;

	[SerializeField]
	private GameObject _BtnTask;

	[SerializeField]
	private Image _MaskDisable;

	[SerializeField]
	private ItemNodeImage _BaseCatItemImage;
    [SerializeField]
    private Transform _AutomergeOpen;
    [SerializeField]
    private Transform _AutoMergeClose;
    [SerializeField]
    private Transform _MergeHub;
    [SerializeField]
    private Text _TextVipGrade;
    [SerializeField]
    private Text _TestFbId;

	[Header("SenceUI")]
	int _NoBannerPoiY = 16;
	int _BannerPoiY = 156;
	// Field
	#region Private
	private double _CoinDisplay;
	/// <summary>
	/// Seconds left before the next free drop. It starts at _MaxTimeGetReward, the clamps keep it
	/// within 0.._MaxTimeGetReward, and it is put back to the maximum after each successful drop.
	/// </summary>
	private float _CurrentProcessTimeGetReward;
	/// <summary>
	/// Full countdown length: ConfigData.Free_Time minus the saved or passed reduction.
	/// UpdateProcessTime divides by it, so it must stay above zero.
	/// </summary>
	private float _MaxTimeGetReward;
	/// <summary>
	/// Current price of the next cat as a value-and-unit pair, recomputed by UpdateCatState and
	/// compared against PlayerData.Coins/CoinUnit through Helper.
	/// </summary>
	private double _CatPrice;
	private int _CatPriceUnit;
	/// <summary>
	/// Base inputs stored by InitBuyCat, so that OnRefreshCatPrice and BuyCat can recompute the
	/// price without the caller passing them again.
	/// </summary>
	private int _CatLevel;
	private float _CatBuyRatio;
	private float _InitPrice;
	private int _InitPriceUnit;

	/// <summary>
	/// Set true in InitParameter. It gates GetReward, OpenFishFeed, OpenFishShop and the per-tick
	/// reward loading in OnUpdateTime.
	/// </summary>
	private bool _IsReady;
	private bool _IsRunningAnimation;
	private bool _IsEnableHubCoins;
	/// <summary>
	/// Cleared or set through the SetStateInteractUI event. While false, every Open* handler and
	/// BuyCat (after its tutorial) ignore taps.
	/// </summary>
	private bool _IsInteractReady;
	private int _LastDiamondUpdate;
	private CoroutineHandle _HandleAnimationLoadDiamonds;
	/// <summary>
	/// While true, OnUpdateTime does nothing, so the drop countdown is frozen during editing.
	/// </summary>
	private bool _IsEditState;
	/// <summary>
	/// The delegates are kept in fields so the unregister calls receive the same instances that
	/// were registered.
	/// </summary>
	private Action HandleOnUpdateTime;
	private Action<object> HandleOnRefreshCoins;
	private Action<object> HandleOnRefreshCoca;
	private Action<object> HandleOnRefreshDiamonds;
	private Action<object> HandleStateInteractUi;
	private Action<object> HandleStateRefreshLanguage;
	private Action<object> HandleOnRefreshFish;
	private Action<object> HandleOnRefreshCatPrice;
	/// <summary>
	/// The countdown does not run until this is true. InitConfig sets it from the
	/// HowToReduceDropTime tutorial, and CatTimeDownClick and CatStartDropDown set it later.
	/// </summary>
	private bool _CanStartDropDown;
	/// <summary>
	/// Local Y targets for the bottom bar, set in Start. The hide value is the bar's starting Y and
	/// the show value is 300 lower.
	/// </summary>
	private float _BottomShowBanner;
	private float _BottomHideBanner;
	/// <summary>
	/// Flips only inside tween completion callbacks, so while a move is still running it keeps the
	/// previous state.
	/// </summary>
	private bool isShowBanner;
	#endregion

	#region Override
	// Functions
	private void OnEnable()
	{
	}
	private void Start()
	{
		// InitConfig and InitParameter must run before RegisterTimeUpdate, so _MaxTimeGetReward
		// and _IsReady are set before the first OnUpdateTime tick reads them.
		InitConfig();
		InitParameter();
		RegisterTimeUpdate();
		// Fill every HUD element from saved data once before event handlers are attached.
		UpdateTextCoins();
		UpdateTextLevel();
		UpdateTextExp();
		UpdateLuckyCat();
		UpdateAccessory();
		UpdateTaskButton();
		UpdateBargain();
		EnableHubLevel();
		// register message
		RegisterAction();
		OnRefreshLanguage(null);

		// The test buttons for adding coins, fish and paid amount are visible only in test mode.
		if (UnityCallAndroid.instance._IsTestMode)
		{
			_TransfromAddTestCoin.gameObject.SetActive(true);
			_TransformAddTestFish.gameObject.SetActive(true);
			_TransformAddCoin1.gameObject.SetActive(true);
			_TransformAddCoins.gameObject.SetActive(true);
		}
		else
		{
			_TransfromAddTestCoin.gameObject.SetActive(false);
			_TransformAddTestFish.gameObject.SetActive(false);
			_TransformAddCoin1.gameObject.SetActive(false);
			_TransformAddCoins.gameObject.SetActive(false);
		}
		// The starting position is captured here, so HideBottomFunction and
		// ExcuteShowBottomFunction tween between this Y and a point 300 units below it.
		_BottomHideBanner = _TransBottomFunction.transform.localPosition.y;
		_BottomShowBanner = _TransBottomFunction.transform.localPosition.y - 300;
	}

	protected override void OnDestroy()
	{
		// Both the time callback and the action events are removed before the base singleton
		// teardown.
		UnRegisterTimeUpdate();
		UnRegisterAction();

		base.OnDestroy();
	}
	#endregion

	#region Functions
	/// <summary>
	/// Per-tick order matters. Edit state and a not-yet-started drop exit first. Then the reward is
	/// loaded. A full grid freezes the countdown with the full label shown. Otherwise the time is
	/// decreased. Example: 0.3 s left and deltaTime 0.5 gives -0.2, which is set to 0; GetReward
	/// then places a drop and resets the timer, say to 8.
	/// </summary>
	private void OnUpdateTime()
	{
		if (_IsEditState)
			return;

		if (!_CanStartDropDown)
			return;

		if (_IsReady)
		{
			// Runs on every tick while _IsReady, not only when the timer expires.
			Singleton<GameManager>.InstanceAwake().LoadRewardCat();
		}

		// There is no free slot for the randomly chosen drop level, so the countdown pauses here
		// until the grid frees up.
		if (_IsReady && !Singleton<GameManager>.Instance.IsFreeIndexGrid(Singleton<GameManager>.Instance.GetDropRandomLevel()))
		{
			FullState();
			return;
		}

		if (_CurrentProcessTimeGetReward < 0)
			return;

		// When the timer crosses below zero it is clamped to 0 before GetReward, so GetReward
		// takes its drop branch instead of its tap branch.
		_CurrentProcessTimeGetReward -= Time.deltaTime;
		if (_CurrentProcessTimeGetReward < 0)
		{
			_CurrentProcessTimeGetReward = 0;
			GetReward();
		}
		UpdateProcessTime();
	}
	private void OnRefreshFishCount(object obj)
	{
		UpdateFishNum();
	}
	private void OnRefreshCatPrice(object obj)
	{
		// Recomputes from the stored base values, so the shown price follows the buy count
		// currently saved for _CatLevel.
		UpdateCatState(_CatLevel, _InitPrice, _InitPriceUnit, _CatBuyRatio);
	}

	private void OnRefreshCoins(object obj)
	{
		UpdateTextCoins(false);
	}

	private void OnRefreshCoca(object obj)
	{
		UpdateTextCoca(false);
	}

	public void OnRefreshDiamonds(object obj)
	{

	}

	public void OnRefreshInteractUi(bool state)
	{
		_IsInteractReady = state;
	}

	private void OnRefreshLanguage(object param)
	{
	}

	private void RegisterAction()
	{
		HandleOnRefreshCoins = OnRefreshCoins;
		HandleOnRefreshCoca = OnRefreshCoca;
		HandleOnRefreshDiamonds = OnRefreshDiamonds;
		// The payload is cast to bool, so a SetStateInteractUI event carrying anything else throws
		// InvalidCastException.
		HandleStateInteractUi = (object param) => { Singleton<UIGameManager>.Instance.OnRefreshInteractUi((bool)param); };
		HandleStateRefreshLanguage = OnRefreshLanguage;
		HandleOnRefreshFish = OnRefreshFishCount;
		HandleOnRefreshCatPrice = OnRefreshCatPrice;
		this.RegisterActionEvent(ActionEnums.ActionID.RefreshUICoins, HandleOnRefreshCoins);
		this.RegisterActionEvent(ActionEnums.ActionID.RefreshUICoca, HandleOnRefreshCoca);
		this.RegisterActionEvent(ActionEnums.ActionID.RefreshUIDiamonds, HandleOnRefreshDiamonds);
		this.RegisterActionEvent(ActionEnums.ActionID.SetStateInteractUI, HandleStateInteractUi);
		this.RegisterActionEvent(ActionEnums.ActionID.RefreshLanguage, HandleStateRefreshLanguage);
		this.RegisterActionEvent(ActionEnums.ActionID.RefreshFishCount, HandleOnRefreshFish);
		this.RegisterActionEvent(ActionEnums.ActionID.RefreshCatPrice, HandleOnRefreshCatPrice);
	}

	private void UnRegisterAction()
	{
		this.RemoveActionEvent(ActionEnums.ActionID.RefreshUICoins, HandleOnRefreshCoins);
		this.RemoveActionEvent(ActionEnums.ActionID.RefreshUICoca, HandleOnRefreshCoca);
		this.RemoveActionEvent(ActionEnums.ActionID.RefreshUIDiamonds, HandleOnRefreshDiamonds);
		this.RemoveActionEvent(ActionEnums.ActionID.SetStateInteractUI, HandleStateInteractUi);
		this.RemoveActionEvent(ActionEnums.ActionID.RefreshLanguage, HandleStateRefreshLanguage);
		this.RemoveActionEvent(ActionEnums.ActionID.RefreshFishCount, HandleOnRefreshFish);
		this.RemoveActionEvent(ActionEnums.ActionID.RefreshCatPrice, HandleOnRefreshCatPrice);
	}
	/// <summary>
	/// Switches the top hub to coins. It shows the coin hub, hides the level hub, writes the
	/// formatted coin total and records the state.
	/// </summary>
	public void EnableHubCoins()
	{
		if (_TransformHubCoin != null && !_TransformHubCoin.gameObject.activeSelf)
		{
			_TransformHubCoin.gameObject.SetActive(true);
		}

		if (_TransformHubLevel != null && _TransformHubLevel.gameObject.activeSelf)
		{
			_TransformHubLevel.gameObject.SetActive(false);
		}

		if (_TextCoins != null)
		{
			_TextCoins.text = Singleton<ApplicationManager>.Instance.AppendDoubleFromUnit(PlayerData.Coins, PlayerData.CoinUnit);
		}

		_IsEnableHubCoins = true;
	}
	/// <summary>
	/// Only turns the level hub on; it leaves the coin hub's visibility as it is.
	/// </summary>
	public void EnableHubLevel()
	{
		if (_TransformHubLevel != null && !_TransformHubLevel.gameObject.activeSelf)
		{
			_TransformHubLevel.gameObject.SetActive(true);
		}

		_IsEnableHubCoins = false;

	}

	// Init / Load / Save
	void InitConfig()
	{
		// Example: a free time of 10 with a saved reduction of 2 gives an 8-second countdown,
		// which starts full.
		_MaxTimeGetReward = ConfigData.Free_Time;
		_MaxTimeGetReward -= PlayerData.LoadReduceTime();
		Debug.Log("-----------UIGameManager-----" + _MaxTimeGetReward);
		_CurrentProcessTimeGetReward = _MaxTimeGetReward;
		_CanStartDropDown = this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToReduceDropTime);
	}

	void InitParameter()
	{
		_CoinDisplay = PlayerData.Coins;
		_IsReady = true;
		_IsInteractReady = true;
		_IsRunningAnimation = false;
	}

	// Update UI
	private void UpdateProcessTime()
	{
		if (_ImageProcessTimeGetReward != null)
		{
			_ImageProcessTimeGetReward.fillAmount = 1 - (_CurrentProcessTimeGetReward / _MaxTimeGetReward);
		}

		if (_TextProcessTimeGetReward != null)
		{
			_TextProcessTimeGetReward.text = Mathf.Ceil(_CurrentProcessTimeGetReward) + "";
		}
		FullState();
	}

	/// <summary>
	/// Switches between the countdown text and the full label. When no slot is free for the random
	/// drop level, it also forces the fill to 1 and disables the drop button.
	/// </summary>
	private void FullState()
	{
		if (Singleton<GameManager>.InstanceAwake().IsFreeIndexGrid(Singleton<GameManager>.InstanceAwake().GetDropRandomLevel()))
		{
			_TextProcessTimeGetReward.gameObject.SetActive(true);
			_TextFull.gameObject.SetActive(false);
			_BtnTimeDropCat.interactable = true;
		}
		else
		{
			_TextProcessTimeGetReward.gameObject.SetActive(false);
			_TextFull.gameObject.SetActive(true);
			_ImageProcessTimeGetReward.fillAmount = 1;
			_BtnTimeDropCat.interactable = false;
		}
	}

	void RegisterTimeUpdate()
	{
		HandleOnUpdateTime = OnUpdateTime;
		Singleton<TimeManager>.InstanceAwake().RegisterTimeUpdate(HandleOnUpdateTime);
	}

	void UnRegisterTimeUpdate()
	{
		// ReferenceEquals skips Unity's overloaded null comparison, so this tests only for a
		// missing reference, not for a destroyed object.
		if (!ReferenceEquals(Singleton<TimeManager>.InstanceAwake(), null))
		{
			Singleton<TimeManager>.InstanceAwake().UnregisterTimeUpdate(HandleOnUpdateTime);
		}
	}

	/// <summary>
	/// The hot gift button is hidden when the bargain flag is set (which also disables the lucky
	/// gift) or when GetFirstLaunch returns -1; otherwise it is shown.
	/// </summary>
	public void UpdateBargain()
	{
		if (UnityCallAndroid.instance.bargain)
		{
			_BtnHotGifButton.gameObject.SetActive(false);
			Singleton<LuckyGiftManager>.Instance.DisableLuckyGift();
		}
		else if (PlayerData.GetFirstLaunch() == -1)
		{
			_BtnHotGifButton.gameObject.SetActive(false);
		}
		else
		{
			_BtnHotGifButton.gameObject.SetActive(true);
		}
		UpdatePoi();
	}

	public void UnLockLuckyCat()
	{
		// The notice appears only when level 9 is reached and the saved flag is exactly the string
		// "false"; any other stored text skips it. The accessory and task unlocks below follow the
		// same pattern with thresholds 6 and 7.
		if (PlayerData.LastLevelUnlocked >= 9 && PlayerData.LoadUnlockLuckyCat() == "false")
		{
			Singleton<LuckyCatManager>.Instance.EnableHud();
		}
	}
	public void UnlockAccessory()
	{
		if (PlayerData.LastLevelUnlocked >= 6 && PlayerData.LoadUnlockAccessory() == "false")
		{
			Singleton<AccessoryNotice>.Instance.EnableHud();
		}
	}
	public void UnlockTask()
	{
		if (PlayerData.LastLevelUnlocked >= 7 && PlayerData.LoadUnlockTask() == "false")
		{
			Singleton<TaskNoticeManager>.Instance.EnableHud();
		}
	}
	/// <summary>
	/// Button visibility uses the same level thresholds as the unlock notices: task 7, lucky cat 9,
	/// accessory 6.
	/// </summary>
	public void UpdateTaskButton()
	{
		if (PlayerData.LastLevelUnlocked >= 7)
		{
			if (_BtnTask.activeSelf == false)
			{
				_BtnTask.gameObject.SetActive(true);
			}
		}
		else
		{
			_BtnTask.gameObject.SetActive(false);
		}
	}
	public void UpdateLuckyCat()
	{
		if (PlayerData.LastLevelUnlocked >= 9)
		{
			if (_BtnLuckyCat.activeSelf == false)
			{
				_BtnLuckyCat.gameObject.SetActive(true);
			}
		}
		else
		{
			_BtnLuckyCat.gameObject.SetActive(false);
		}
		UpdatePoi();
	}
	public void UpdateAccessory()
	{
		if (PlayerData.LastLevelUnlocked >= 6)
		{
			if (_BtnAccessory.activeSelf == false)
			{
				_BtnAccessory.gameObject.SetActive(true);
			}
		}
		else
		{
			_BtnAccessory.gameObject.SetActive(false);
		}
	}
	public void UpdatePoi()
	{
	}
	public void UpdateTextLevel()
	{
	}
	public void UpdateTextExp()
	{
	}

	public void UpdateTextCoca(bool IsAnimation = false)
	{
	}

	/// <summary>
	/// The non-animated path writes the formatted total and asks the shop to refresh item
	/// interactivity. The animated path only sets _IsRunningAnimation and returns early if it is
	/// already set. Both paths otherwise end by updating the buy-cat mask.
	/// </summary>
	public void UpdateTextCoins(bool IsAnimation = false)
	{
		if (!IsAnimation)
		{
			if (!ReferenceEquals(_TextCoins, null))
			{
				_TextCoins.text = Singleton<ApplicationManager>.Instance.AppendDoubleFromUnit(PlayerData.Coins, PlayerData.CoinUnit);
				Singleton<ShopManager>.InstanceAwake().NeedRefreshInteractItemView();
			}
		}
		else
		{
			if (_IsRunningAnimation)
			{
				return;
			}

			_IsRunningAnimation = true;
		}

		CanBuyIfCoinEnough();
	}
	public void UpdateTextIncomePerSec(string incomePersec)
	{
		_TextProfitPerSec.text = incomePersec;
	}
	public void UpdateTotalIncome(string totalIncome)
	{
		_TextCoins.text = totalIncome;
	}
	/// <summary>
	/// Saves the buff time and sets the coin multiplier label. An active buff gives 5 plus the
	/// accessory gain, otherwise 1 plus the gain. Example: a gain of 0.5 shows "x5.5" with a buff
	/// and "x1.5" without, and the speed-up marker stays visible because the gain is not 0.
	/// </summary>
	public void UpdateTimeBuff(int buffTime)
	{

		_TextBuffTime.text = Helper.ConvertToTime(buffTime);
		if (!_IsEditState)
		{
			// Outside edit state, visibility follows the buff time here. The branches below then
			// set _BuffTime again whatever the edit state is.
			_BuffTime.gameObject.SetActive(buffTime != 0);
		}
		PlayerData.BuffTime = buffTime;
		PlayerData.SaveBuffTime();
		float accessoryGain = Singleton<AccessoryManager>.InstanceAwake().GetBuffTimes();
		if (buffTime != 0)
		{
			_TextCoinMultiple.text = "x" + (5 + accessoryGain);
			_TransSpeedUp.gameObject.SetActive(true);
			_BuffTime.gameObject.SetActive(true);
		}
		else
		{
			_TextCoinMultiple.text = "x" + (1 + accessoryGain);
			_TransSpeedUp.gameObject.SetActive(accessoryGain != 0);
			_BuffTime.gameObject.SetActive(accessoryGain != 0);
		}
		Singleton<FishManager>.Instance.UpdateFishTime(buffTime);
	}

	/// <summary>
	/// Same multiplier rule as UpdateTimeBuff, but it reads the saved PlayerData.BuffTime and takes
	/// the accessory gain as a parameter.
	/// </summary>
	public void UpdateBufftimeMulti(float bufftimesMuti)
	{
		if (PlayerData.BuffTime != 0)
		{
			_TextCoinMultiple.text = "x" + (5 + bufftimesMuti);
			_TransSpeedUp.gameObject.SetActive(true);
			_BuffTime.gameObject.SetActive(true);
		}
		else
		{
			_TextCoinMultiple.text = "x" + (1 + bufftimesMuti);
			_TransSpeedUp.gameObject.SetActive(bufftimesMuti != 0);
			_BuffTime.gameObject.SetActive(bufftimesMuti != 0);
		}

	}

	public void UpdateFishNum()
	{
		// Only the display is capped at 9999. The stored FishBuff is saved unchanged, so 12000
		// shows "9999" but stays 12000.
		_TextFishNumber.text = PlayerData.FishBuff <= 9999 ? PlayerData.FishBuff + "" : "9999";
		PlayerData.SaveFishBuff();
	}

	public void UpdateTextProfitPerSec()
	{
	}

	public void ChangeEditState(bool isEditState)
	{
		_IsEditState = isEditState;
		UpdateEditState();
	}


	/// <summary>
	/// Entering edit mode hides the cats, and if a buff is running it hides the buff panel and
	/// stops the coin effect. Leaving does the reverse. The activeSelf checks make the effect start
	/// and stop calls happen only on a real visibility change.
	/// </summary>
	public void UpdateEditState()
	{
		if (_IsEditState)
		{
			Singleton<GameManager>.InstanceAwake().HideCats();
			if (PlayerData.BuffTime != 0)
			{
				if (_BuffTime.gameObject.activeSelf)
				{
					_BuffTime.gameObject.SetActive(false);
					Singleton<GameManager>.InstanceAwake().FxStopDropCoin();
				}
			}
		}
		else
		{
			Singleton<GameManager>.InstanceAwake().ShowCurrentScenceCats();
			if (PlayerData.BuffTime != 0)
			{
				if (!_BuffTime.gameObject.activeSelf)
				{
					_BuffTime.gameObject.SetActive(true);
					Singleton<GameManager>.InstanceAwake().FxDropCoin();
				}
			}
		}
		_TransfromTop.gameObject.SetActive(!_IsEditState);
		_TransformBottom.gameObject.SetActive(!_IsEditState);
		_TransformBuff.gameObject.SetActive(!_IsEditState);
		TransformEdit.gameObject.SetActive(_IsEditState);
	}
	/// <summary>
	/// Brings the top bar back in line with the edit state, for example after OpenAccessoryShop has
	/// shown it during editing.
	/// </summary>
	public void UpdateTopBarState()
	{
		if (_IsEditState)
		{
			if (_TransfromTop.gameObject.activeSelf)
			{
				_TransfromTop.gameObject.SetActive(false);
			}
		}
		else
		{
			if (!_TransfromTop.gameObject.activeSelf)
			{
				_TransfromTop.gameObject.SetActive(true);
			}
		}
	}

	private IEnumerator<float> _AnimationLoadCoins()
	{
		yield break;
	}

	#endregion
	/// <summary>
	/// These return world-space positions of HUD elements, read from their Transforms.
	/// </summary>
	public Vector3 GetPositionHubDiamonds()
	{
		return _TransformHubDiamonds.position;
	}

	public Vector3 GetPositionHubCoca()
	{
		return _TransformHubCoca.position;
	}
	public Vector3 GetPositionHubExp()
	{
		return _TextCoins.transform.position;
	}
	public Vector3 GetPositionHubCoins()
	{
		return _TextCoins.transform.position;
	}
	public Vector3 GetPositionTouchBox()
	{
		return _BtnBuyCat.transform.position;
	}
	public Vector3 GetPositionFishBox()
	{
		return _TransformFeed.position;
	}
	public Vector3 GetPositionDropTimeBox()
	{
		return _BtnTimeDropCat.transform.position;
	}
	// Event on click
	public void GetReward()
	{
		if (!_IsReady)
			return;


		this.PlayAudioSound(AudioEnums.SoundId.TapOnCraft);
		if (_CurrentProcessTimeGetReward > 0.0f)
		{
			_CurrentProcessTimeGetReward = Mathf.Clamp(_CurrentProcessTimeGetReward - 1, 0, _MaxTimeGetReward);
			UpdateProcessTime();
		}
		else
		{
			if (!Singleton<GameManager>.Instance.IsFreeIndexGrid(Singleton<GameManager>.Instance.GetDropRandomLevel()))
			{
				Singleton<ApplicationManager>.Instance.AlertNoMorePark();
				UpdateProcessTime();
				return;
			}
			Singleton<GameManager>.Instance.SetRandomTouchBoxReward();
			if (!this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToReduceDropTime))
			{
				this.PostCompletedTutorial(TutorialEnums.TutorialId.HowToReduceDropTime);
			}
			_CurrentProcessTimeGetReward = _MaxTimeGetReward;
		}
	}

	// Event on click
	public void OpenShop()
	{
		if (!_IsInteractReady)
			return;


		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
		if (Singleton<ShopManager>.Instance != null)
		{
			Singleton<ShopManager>.Instance.EnableShop();
		}
	}
	public void OpenWheelLucky()
	{
		if (!_IsInteractReady)
			return;


		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
		if (Singleton<WheelLuckyManager>.Instance != null)
		{
			Singleton<WheelLuckyManager>.Instance.EnableWheelLuckyManager();
		}
	}
	public void OpenSettings()
	{
		if (!_IsInteractReady)
			return;


		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
		if (Singleton<SettingManager>.Instance != null)
		{
			Singleton<SettingManager>.Instance.EnableHud();
		}
	}

	public void OpenFishFeed()
	{
		Debug.Log("openFishFeed----" + Singleton<TutorialManager>.Instance.GetTutorialId());
		if (!_IsInteractReady || !_IsReady)
			return;

		// Blocked during any active tutorial. It also pauses the earnings UI while the fish panel
		// is open.
		if (Singleton<TutorialManager>.Instance.GetTutorialId() != TutorialEnums.TutorialId.NoTuTorial)
			return;

		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);

		if (Singleton<FishManager>.Instance != null)
		{
			Singleton<FishManager>.Instance.EnableFish();
			Singleton<EarningManager>.InstanceAwake().SetPauseUI(true);
		}
	}

	public void OpenFishShop()
	{
		if (!_IsInteractReady || !_IsReady)
			return;
		if (Singleton<TutorialManager>.Instance.GetTutorialId() != TutorialEnums.TutorialId.NoTuTorial)
			return;

		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
		if (Singleton<FishShopManager>.Instance != null)
		{
			Singleton<FishShopManager>.Instance.EnableHud();
		}
	}

	/// <summary>
	/// Order matters. The coin check runs first, so the no-coins prompt appears even during the
	/// tutorial. Before HowToTouchBox is completed, the TutorialManager permission replaces the
	/// interaction gate. The permission is cleared before the grid check, so a full grid still uses
	/// it up. Coins are subtracted as value-and-unit pairs and saved before the cat is placed, and
	/// then the price is recomputed.
	/// </summary>
	public void BuyCat()
	{
		if (!Helper.IsEqualOrSmaller(PlayerData.Coins, PlayerData.CoinUnit, _CatPrice, _CatPriceUnit))
		{
			NeedCoins();
			return;
		}
		if (this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToTouchBox))
		{
			if (!_IsInteractReady)
				return;
		}
		else
		{
			if (!Singleton<TutorialManager>.Instance.GetIsCanBuyCat())
				return;
		}

		Singleton<TutorialManager>.Instance.SetIsCanBuyCat(false);

		if (!Singleton<GameManager>.InstanceAwake().IsFreeIndexGrid(_CatLevel))
		{
			Singleton<ApplicationManager>.Instance.AlertNoMorePark();
			return;
		}

		// Writes the result straight back into PlayerData.Coins and CoinUnit through the out
		// parameters.
		Helper.MinusValue(PlayerData.Coins, PlayerData.CoinUnit, _CatPrice, _CatPriceUnit, out PlayerData.Coins, out PlayerData.CoinUnit);
		PlayerData.SaveCoins();
		Singleton<GameManager>.InstanceAwake().OnBuyCat();

		UpdateCatState(_CatLevel, _InitPrice, _InitPriceUnit, _CatBuyRatio);
		this.PlayAudioSound(AudioEnums.SoundId.Shop);

		if (!this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToTouchBox))
		{
			this.PostCompletedTutorial(TutorialEnums.TutorialId.HowToTouchBox);
		}
		UnityCallAndroid.instance.StatisticsAccumulateEvent("BuyButton_Event", new string[] { "Level", _CatLevel + "" });
		PlayerData._BuyCatsTimes ++;
		PlayerData.SaveBuyCat();
		Singleton<TaskManager>.Instance.RefreshTaskState();
	}

	/// <summary>
	/// The buy button's mask is shown when Helper reports that the coins do not cover the price. A
	/// price of zero or less, such as before InitBuyCat, always shows the mask.
	/// </summary>
	public void CanBuyIfCoinEnough()
	{
		if (_CatPrice > 0)
		{
			_MaskDisable.gameObject.SetActive(!Helper.IsEqualOrSmaller(PlayerData.Coins, PlayerData.CoinUnit, _CatPrice, _CatPriceUnit));
		}
		else
		{
			_MaskDisable.gameObject.SetActive(true);
		}

	}
	public void InitBuyCat(int level, float price, int priceUnit, float ratio)
	{
		_CatLevel = level;
		_CatBuyRatio = ratio;
		_InitPrice = price;
		_InitPriceUnit = priceUnit;
		UpdateCatState(_CatLevel, _InitPrice, _InitPriceUnit, _CatBuyRatio);
	}
	/// <summary>
	/// The price is the base times the ratio once per saved purchase of this level. Example: base
	/// 100, ratio 1.2 and two purchases give 144. FixUnit then normalises the float and unit pair
	/// before it is stored, shown and checked.
	/// </summary>
	public void UpdateCatState(int level, float price, int priceUnit, float ratio)
	{
		SpriteRenderCatIcon.sprite = _BaseCatItemImage.GetSpriteBuyWithLevel(level);
		float tPrice = price;
		int tPriceUnit = priceUnit;
		for (int i = 0; i < PlayerData.LoadBuyTimes(level); i++)
		{
			tPrice *= ratio;
		}
		Helper.FixUnit(ref tPrice, ref tPriceUnit);
		_CatPrice = tPrice;
		_CatPriceUnit = tPriceUnit;
		_TextPrice.text = Singleton<ApplicationManager>.InstanceAwake().AppendFloatFromUnit((float)_CatPrice, _CatPriceUnit);
		CanBuyIfCoinEnough();
	}

	/// <summary>
	/// Works only after the HowToClickAddMood tutorial. Each tap cuts 2 s while LastLevelUnlocked
	/// is at most 3, otherwise 0.5 s. For example, 5.0 becomes 3.0 at level 2 or 4.5 at level 4. At
	/// 0, the next OnUpdateTime tick goes below zero and triggers GetReward.
	/// </summary>
	public void CatTimeDownClick()
	{
		if (!this.IsTutorialCompleted(TutorialEnums.TutorialId.HowToClickAddMood))
		{
			return;
		}
		float addtime = PlayerData.LastLevelUnlocked <= 3 ? 2f : 0.5f;
		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
		_CurrentProcessTimeGetReward = Mathf.Clamp(_CurrentProcessTimeGetReward - addtime, 0, _MaxTimeGetReward);
		_CanStartDropDown = true;
		UnityCallAndroid.instance.StatisticsAccumulateEvent("Incubator_Event", new string[] { "Level", PlayerData.LastLevelUnlocked + "" });
		PlayerData._ClickTimerTimes ++;
		PlayerData.SaveClickTimer();
		Singleton<TaskManager>.Instance.RefreshTaskState();
		Singleton<SpreadManager>.InstanceAwake().PlaySpreadObj();
	}

	public void CatStartDropDown()
	{
		_CanStartDropDown = true;
	}


	public void OpenLuckyGift()
	{
		if (!_IsInteractReady)
			return;

		Singleton<LuckyGiftManager>.Instance.EnableLuckyGift();
		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
	}
	public void OpenFishConsume()
	{
		if (!_IsInteractReady)
			return;
		Singleton<FishConsumeManager>.InstanceAwake().EnableHud();
		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);

	}
	/// <summary>
	/// Opening the shop while editing also shows the top bar; UpdateTopBarState can hide it again.
	/// </summary>
	public void OpenAccessoryShop()
	{
		if (!_IsInteractReady)
			return;
		Singleton<ShopAccessoryManager>.InstanceAwake().EnableHud();
		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
		if (_IsEditState && !_TransfromTop.gameObject.activeSelf)
		{
			_TransfromTop.gameObject.SetActive(true);
		}
	}

	public void OpenTaskList()
	{
		if (!_IsInteractReady)
			return;
		Singleton<TaskManager>.InstanceAwake().EnableHud();
		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
	}

	public void OpenVip()
	{
		if (!_IsInteractReady)
			return;
		Singleton<VipManager>.Instance.EnableHud();
		this.PlayAudioSound(AudioEnums.SoundId.TapOnButton);
	}
	/// <summary>
	/// Only the maximum changes here. The running countdown keeps its value, and the new length
	/// applies from the next reset.
	/// </summary>
	public void UpdateDropReduceTime(float droptime)
	{
		_MaxTimeGetReward = ConfigData.Free_Time - droptime;
		Debug.Log("-------UpdateDropReduceTime-------"+ _MaxTimeGetReward);
	}

	public void ShowBanner()
	{
	}

	public void BannerFilled()
	{
	}
	/// <summary>
	/// Moves the bottom bar to _BottomShowBanner over 0.3 s. The callback runs and the flag is set
	/// only when the tween completes, so nothing happens if the bar is already marked as shown.
	/// </summary>
	public void HideBottomFunction(Action OnComplete)
	{
		if (!isShowBanner)
		{
			_TransBottomFunction.DOLocalMoveY(_BottomShowBanner, 0.3f).OnComplete(() =>
			{
				if (!ReferenceEquals(null, OnComplete))
				{
					OnComplete();
				}
				isShowBanner = true;

			});
		}
	}
	/// <summary>
	/// Reverse move back to the starting Y. It runs only when the bar is marked as shown, and it
	/// takes no callback.
	/// </summary>
	public void ExcuteShowBottomFunction()
	{
		Debug.Log("-----banner----_TransBottomFunctionExcuteShowBottomFunction-----" + _TransBottomFunction.localPosition + "," + _BottomHideBanner);
		if (isShowBanner)
		{
			_TransBottomFunction.DOLocalMoveY(_BottomHideBanner, 0.3f).OnComplete(() =>
			{
				isShowBanner = false;

			});
		}
	}


	/// <summary>
	/// A positive VIP grade shows the auto-merge hub and its open or closed state, with a label
	/// such as "VIP3" for grade 3. Zero or less hides the hub and shows "VIP" alone.
	/// </summary>
	public void UpdateAutoMerge(int vip)
	{
		if (vip > 0)
		{
			_MergeHub.gameObject.SetActive(true);
			UpdateMerge();

			_TextVipGrade.text = "VIP" + vip;

		}
		else
		{
			_MergeHub.gameObject.SetActive(false);

			_TextVipGrade.text = "VIP";
		}
	}
	/// <summary>
	/// Saves the choice before UpdateMerge, so the indicators reflect the stored value.
	/// </summary>
	public void ChangeMergeState(bool mergeopen)
	{			
		PlayerData._MergeOpen = mergeopen;
		PlayerData.SaveMergeOpen();
		UpdateMerge();
	}
	public void UpdateMerge()
	{
		// Exactly one of the open and close indicators is active at a time.
		_AutomergeOpen.gameObject.SetActive(PlayerData._MergeOpen ? true : false);
		_AutoMergeClose.gameObject.SetActive(PlayerData._MergeOpen ? false : true);
	}
	public void NeedFish(bool isEarn)
	{

		Singleton<ApplicationManager>.Instance.AlertNoFish();

		Singleton<FishShopManager>.Instance.isNeedFish = true;
		// Invoke looks the method up by name string, so renaming OpenFishShop breaks this without
		// a compile error. When it fires, the usual interaction and tutorial gates still apply.
		Invoke("OpenFishShop", 1.0f);
	}
	public void NeedCoins()
	{

		Singleton<ApplicationManager>.Instance.AlertNoCoins();

		Singleton<FishConsumeManager>.Instance.isNeedCoin = true;
		// Same delayed pattern as NeedFish, opening the fish-consume panel by method name after
		// one second.
		Invoke("OpenFishConsume", 1.0f);
	}
	public void UpdateNeedFish()
    {
		// Tells each fish-dependent view to refresh after the fish total changes.
		Singleton<OfflineManager>.Instance.UpdateFish();
		Singleton<FishManager>.Instance.UpdateFish();
		Singleton<ShopManager>.Instance.RefreshInteractItemView();
		Singleton<FishConsumeManager>.Instance.UpdateEnableState();
		Singleton<ShopAccessoryManager>.Instance.UpdateFish();
	}
	public void AddTestProfit()
	{
		Singleton<EarningManager>.Instance.AddTestPro();
	}

	//reset fish and Coins
	public void ClearAllFishAndCoins()
	{
		// Zeroes fish, coins and the paid amount and saves them; fish is saved through
		// UpdateFishNum. The VIP grade is then recomputed from the cleared paid amount.
		PlayerData.FishBuff = 0;
		UpdateFishNum();
		PlayerData.Coins = 0;
		PlayerData.CoinUnit = 0;
		PlayerData.SaveCoins();
		PlayerData._MoneyPay = 0;
		PlayerData.SaveMoneyPay();
		Singleton<VipManager>.Instance.UpdateVipGradeState();
	}


	//add fish
	public void AddFishTest()
	{
		PlayerData.FishBuff += 500;
		UpdateFishNum();
	}
	/// <summary>
	/// Adds 99 to the paid amount, not to coins, and recomputes the VIP grade. AddCoin2 does the
	/// same with 999.
	/// </summary>
	public void AddCoin()
	{
		PlayerData._MoneyPay += 99;
		PlayerData.SaveMoneyPay();
        Singleton<VipManager>.Instance.UpdateVipGradeState();
    }

    public void AddCoin2()
    {
        PlayerData._MoneyPay += 999;
        PlayerData.SaveMoneyPay();
        Singleton<VipManager>.Instance.UpdateVipGradeState();

        // Loads cat.dat from the streaming assets folder through ReadExcelData and logs how many
        // entries it holds.
        string pathLoad = Application.streamingAssetsPath + "/cat.dat";
        DataTestlist<ItemNodeData> loadData = ReadExcelData.ReadFile<DataTestlist<ItemNodeData>>(pathLoad);
        Debug.Log(loadData.rootData.Count);
    }

    public void bindFb()
    {
		UnityCallAndroid.instance.BindFaceBook();
    }
    public void SetfbData()
    {
	}

	/// <summary>
	/// Generic ScriptableObject container holding a list of entries, used as the target type for
	/// ReadExcelData.ReadFile in AddCoin2.
	/// </summary>
	public class DataTestlist<T> : ScriptableObject where T : ScriptableObject
	{
		[SerializeField]
		public List<T> rootData = new List<T>();
	}
}
