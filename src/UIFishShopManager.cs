/*
 * Drives the fish shop screen. Init fills prices and counts from FishShopData, sets the sold-out
 * state of the remove-ad and bargain offers, starts the shine loop, applies the 24-hour free-fish
 * reset and checks for a loaded rewarded video. Update keeps retrying that check while no reward
 * is loaded. It also shows the free-fish flag once an ad has stayed loaded for 60 seconds with
 * fewer than 10 free claims. State is shared through the flags on UnityCallAndroid.instance and
 * the free-fish counters in PlayerData, and resuming the app repeats the reset and the ad check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using MEC;
using DG.Tweening;

public class UIFishShopManager : MonoBehaviour {

	[SerializeField] private Transform _TransformFishShop;
	[SerializeField] private Transform _TransformSlide;
	[SerializeField] private Text _TextAdPrice;
	[SerializeField] private Text _TextAdPriceTitle;
	[SerializeField] private Text _TextbargainPrice;
	[SerializeField] private Text _TextbargainTitle;
	[SerializeField] private Text _TextbargainFishCount;
	[SerializeField] private Text _TextAdFishChance;
	[SerializeField] private Text _TextFreeFishTimes;
	[SerializeField] private Text[] _TextFishPrice;
	[SerializeField] private Text[] _TextFishCount;
	[SerializeField] private Image _ImgAdFlag;
    [SerializeField] private Image _AdBg;
	[SerializeField] private Image _bargainBg;
	[SerializeField] private Image _ImgDisCountPrice;
	[SerializeField] private Button _BtnAdLoadFish;
	[SerializeField] private Button _BtnRemoveAd;
	[SerializeField] private Button _BtnBargain;
	[SerializeField] private AdData adData;

	[SerializeField] private Sprite AdFreeBg;
	[SerializeField] private Sprite AdFreeSoldOutBg;
	[SerializeField] private Sprite bargainBg;
	[SerializeField] private Sprite bargainSoldOutBg;

	[SerializeField] private Image ind1;
	[SerializeField] private Image ind2;
	[SerializeField] private Sprite indVisbleSp;
	[SerializeField] private Sprite indiInvisableSp;

	[SerializeField] private Transform _TransDiaAnim;
	[SerializeField] private GameObject _FreeFishFlagObj;

	public List<GameObject> shineObjs;

	/// <summary>
	/// These hold the seconds before the free-fish flag shows, the seconds between ad re-checks,
	/// and the maximum number of re-checks.
	/// </summary>
	int MaxTimeShowFreeFishFlag = 60;
	int MaxTimeRequestAd = 60;
	int MaxRequestTime = 10;


	private float time;
	private Sequence _WobbleSequence;

	private CoroutineHandle _HandleShine;
	/// <summary>
	/// Seconds left before the free-fish flag shows. A negative value means the flag is already
	/// shown and counting has stopped. It starts at 0, so if an ad is loaded on the very first
	/// Update, the flag appears at once.
	/// </summary>
	float _CurrentProcessTimeShowFishFree;
	float _CurrentRequestAd;
	/// <summary>
	/// Only ever incremented, so once it reaches MaxRequestTime, Update stops re-checking for the
	/// life of this component.
	/// </summary>
	int _CurrentRequestTime;

	public void Init(FishShopData data)
	{
		_TextAdPrice.text = "$ " + data.GetRemoveAdPrice();
		_TextbargainPrice.text = "$ " + data.GetBargainPrice();
		for(int i = 0; i < _TextFishPrice.Length; i++)
		{
			// Uses the same index i for both text arrays and the data, so _TextFishCount and the
			// data need at least _TextFishPrice.Length entries.
			_TextFishPrice[i].text = "$" + data.GetFishShopProperty (i).FishPrice;
			_TextFishCount[i].text = "x" + data.GetFishShopProperty (i).FishCount;
		}

		UpdateRemoveAd();
		UpdateBargain();
		SetUpShine();
		ResetFreeFish();
		UpdateFreeFishTimes();
		InitAd();
		// Set after InitAd, so the first automatic re-check comes 60 seconds after Init. Before
		// Init the value is 0, and Update does no re-checks.
		_CurrentRequestAd = MaxTimeRequestAd;
	}

	public void ResetFreeFish()
	{
		// DateTime.Parse throws if the stored string is not a valid date. If the last reset was at
		// 08:00, 23.98 hours later nothing happens, and from exactly 24 hours later the count
		// resets to 0.
		DateTime lastResetTime = DateTime.Parse(PlayerData.LoadFreeFishAdTimes());
		DateTime now = Helper.GetUtcTime();
		double elapsedHours = (now - lastResetTime).TotalHours;
		double elapsedSeconds = (now - lastResetTime).TotalSeconds;

		Debug.Log("total_hour:" + elapsedHours + "," +elapsedSeconds);
		if(elapsedHours >= 24.00f)
		{
			PlayerData._FreeFishTimes = 0;
			PlayerData._LastTimeFreeAd = Helper.GetUtcTimeString();
			PlayerData.SaveLastTimeWatchAd();
			PlayerData.SaveFreeFishTime();

			// On a reset, the flag is shown right away only if a rewarded video is already loaded.
			if(UnityCallAndroid.instance.rewardIsLoad)
			{
				_FreeFishFlagObj.SetActive(true);
			}
		}
	}

	public void UpdateFreeFishTimes()
	{
		// The 10 matches the claim limit checked in Update and InitAd.
		_TextFreeFishTimes.text = PlayerData._FreeFishTimes + "/10";
	}
		
	public void Update()
	{
		if(!UnityCallAndroid.instance.rewardIsLoad)
		{
			// With no reward loaded, the 60 s timer counts down. When it drops below 0, InitAd
			// checks again, the timer rearms and the retry count rises. After 10 retries, about
			// 600 s, polling stops.
			if(_CurrentRequestAd > 0.0f && (_CurrentRequestTime < MaxRequestTime))
			{
				_CurrentRequestAd -= Time.deltaTime;
				if(_CurrentRequestAd < 0.0f)
				{
					InitAd();
					_CurrentRequestAd = MaxTimeRequestAd;
					_CurrentRequestTime++;
				}
			}
		}

		// With no loaded ad, or all 10 claims used, the flag is hidden and the 60 s countdown
		// rearms every frame. The flag therefore needs 60 unbroken seconds of a loaded ad to
		// appear.
		if(!UnityCallAndroid.instance.rewardIsLoad || PlayerData._FreeFishTimes >= 10)
		{
			ResetCurrentFreeFishFlag();
			return;
		}

		// Once the countdown has passed zero, the flag stays shown until ResetCurrentFreeFishFlag
		// rearms it.
		if(_CurrentProcessTimeShowFishFree < 0.0f)
		{
			return;	
		}

		_CurrentProcessTimeShowFishFree -= Time.deltaTime;

		if(_CurrentProcessTimeShowFishFree < 0.0f)
		{
			_FreeFishFlagObj.SetActive(true);
		}
	}
		
	public void ResetCurrentFreeFishFlag()
	{
		_CurrentProcessTimeShowFishFree = MaxTimeShowFreeFishFlag;
		_FreeFishFlagObj.SetActive(false);
	}

	private void InitAd()
	{
		UnityCallAndroid.instance.UnityRewardVideoIsLoad();
		// Reads rewardIsLoad right after asking about the video. The icon and the wobble show the
		// flag's value at that moment, and both need a loaded reward and fewer than 10 claims.
		_ImgAdFlag.sprite = (UnityCallAndroid.instance.rewardIsLoad && PlayerData._FreeFishTimes < 10)?adData._AdEnableIcon:adData._AdDiableIcon;
		if(UnityCallAndroid.instance.rewardIsLoad && PlayerData._FreeFishTimes < 10)
		{
			loadAnim();
		}
		else{
			StopAnim();
		}
	}

	/// <summary>
	/// Clearing rewardIsLoad makes the next Update hide the free-fish flag and, if retries remain,
	/// resume polling.
	/// </summary>
	public void DiableAd()
	{
		_ImgAdFlag.sprite = adData._AdDiableIcon;
		UnityCallAndroid.instance.rewardIsLoad = false;
	}

	public void loadAnim()
	{
		// Skips building when a sequence is still playing, so two wobbles never fight over the
		// same transform.
		if(!object.ReferenceEquals(null, _WobbleSequence) && _WobbleSequence.IsPlaying())
		{	
			return;	
		}

		// Four 0.3 s rotations start at 0, 0.3, 0.6 and 0.9 s and turn to -20, +20, -20 and 0
		// degrees, giving a 1.2 s cycle. The sequence loops without end until StopAnim kills it.
		time = 0.3f;
		_WobbleSequence = DOTween.Sequence ();
		_WobbleSequence.Insert (0.0f, _TransDiaAnim.DORotate(new Vector3(0.0f, 0.0f, -20.0f), time));
		_WobbleSequence.Insert (time, _TransDiaAnim.DORotate(new Vector3(0.0f, 0.0f, 20.0f), time));
		_WobbleSequence.Insert (time*2, _TransDiaAnim.DORotate(new Vector3(0.0f, 0.0f, -20.0f), time));
		_WobbleSequence.Insert (time*3, _TransDiaAnim.DORotate(Vector3.zero, time));
		_WobbleSequence.SetEase (Ease.InCubic);
		_WobbleSequence.SetLoops (-1);
		_WobbleSequence.Play ();
	}

	private void SetUpShine()
	{
		Timing.KillCoroutines (_HandleShine);
		_HandleShine =	Timing.RunCoroutine (Shine ());
	}

	private IEnumerator<float> Shine()
	{
		// Each shine object is reset to scale 1 and alpha 1, then fades out over 0.5 s after a
		// random delay of 0 to 0.8 s. Every fade ends within 1.3 s, before the 1.5 s wait restarts
		// the round.
		for (int i = 0; i < shineObjs.Count; i++) {
			float scale = 1.0f;
			shineObjs [i].transform.localScale = new Vector3 (scale, scale, 1.0f);
			shineObjs[i].GetComponent<Image>().color = 
				new Color(
					shineObjs[i].GetComponent<Image>().color.r,
					shineObjs[i].GetComponent<Image>().color.g,
					shineObjs[i].GetComponent<Image>().color.b,
					1.0f
				);

			float delay = UnityEngine.Random.Range (0.0f, 0.8f);
			shineObjs[i].GetComponent<Image> ().DOFade (0.0f, 0.5f).SetDelay (delay);

		}
		yield return Timing.WaitForSeconds (1.5f);
		// Loops by having SetUpShine replace this handle with a fresh run. KillShine ends the
		// chain.
		SetUpShine ();
	}

	public void StopAnim()
	{
		// Kill stops the wobble wherever it is, so the transform may stay at a tilted angle.
		if(!object.ReferenceEquals(null, _WobbleSequence))
		{
			_WobbleSequence.Kill ();
		}
	}

    public void KillShine()
    {
		Timing.KillCoroutines (_HandleShine);
    }

	public void EnableFish()
	{
		// The slide panel is toggled only when the shop's own active state changes, so it follows
		// the shop.
		if (!_TransformFishShop.gameObject.activeSelf) 
		{
			_TransformFishShop.gameObject.SetActive(true);
			_TransformSlide.gameObject.SetActive(true);
		}
	}

	public void DisableFish()
	{
		if (_TransformFishShop.gameObject.activeSelf) 
		{
			_TransformFishShop.gameObject.SetActive(false);
			_TransformSlide.gameObject.SetActive(false);
		}
		// Runs even when the shop is already hidden. EnableFish does not restart these; the shine
		// restarts through Init and the wobble through InitAd.
		StopAnim ();
		KillShine ();
	}

	public void UpdateRemoveAd()
	{
		// Once the remove-ad offer is bought, its price is hidden, the sold-out background is
		// shown and the button is disabled. UpdateBargain handles the bargain offer the same way.
		if(UnityCallAndroid.instance.removeAd)
		{
			_TextAdPrice.gameObject.SetActive(false);
			_TextAdPriceTitle.gameObject.SetActive(false);
			_AdBg.sprite = AdFreeSoldOutBg;
			_BtnRemoveAd.interactable = false;
		}
		else {
			_TextAdPrice.gameObject.SetActive(true);
			_TextAdPriceTitle.gameObject.SetActive(true);
			_AdBg.sprite = AdFreeBg;
			_BtnRemoveAd.interactable = true;	
		}
	}

	public void UpdateBargain()
	{
		if(UnityCallAndroid.instance.bargain)
		{
			_TextbargainPrice.gameObject.SetActive (false);
			_TextbargainTitle.gameObject.SetActive (false);
			_bargainBg.sprite = bargainSoldOutBg;
			_BtnBargain.interactable = false;
			_TextbargainFishCount.gameObject.SetActive(false);
			_ImgDisCountPrice.gameObject.SetActive(false);
		}
		else
		{
			_TextbargainPrice.gameObject.SetActive (true);
			_TextbargainTitle.gameObject.SetActive (true);
			_bargainBg.sprite = bargainBg;
			_BtnBargain.interactable = true;
			_TextbargainFishCount.gameObject.SetActive(true);
			_ImgDisCountPrice.gameObject.SetActive(true);
		}
	}

	public void UpdateCurrentPage(int PagePosition)
	{
		// Only pages 0 and 1 have indicators. Any other value shows both as inactive.
		ind1.sprite = (PagePosition == 0)?indVisbleSp:indiInvisableSp;
		ind2.sprite = (PagePosition == 1)?indVisbleSp:indiInvisableSp;
	}

	void OnApplicationPause(bool pauseStatus) {
		// On resume (pauseStatus false), the daily reset, counter text and ad check run again,
		// since time may have passed while paused.
		if (!pauseStatus) {
			ResetFreeFish();
			UpdateFreeFishTimes();
			InitAd();
		} 
	}

}
