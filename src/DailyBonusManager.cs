/*
 * Runs the seven-day daily bonus dialog. Opening it blocks game touch, fills the seven reward
 * nodes from the bonus table according to the stored claim count, and starts a looping shake on
 * the ad button. Closing it stops the shake and picks the next popup in this order: the lucky
 * gift, when the bargain flag is off and either the "today show" flag is "true" or at least 22
 * hours have passed since the last gift time; otherwise the VIP dialog, if the current VIP grade
 * is unclaimed; otherwise it restores touch and shows the bottom ad. The rewarded-video path adds
 * two fish buff and plays the fish effect.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static DailyEnum;

public class DailyBonusManager : Singleton<DailyBonusManager>, IDialog
{
    public int today = 0;
    public DailyBonusData _DailyData;
    public DailyBonusItemNode[] _DailyNodes;
    public AccessoryGroupData _GroupData;
    private string _AccessoryName;
    public Transform _FxAccessory;
    public Transform _CanvasAccessoryHub;
    public Transform _TransClose;
    public Transform _TransformDailyBonus;
    public Transform _TransAdShake;
    public Sprite[] _SpFishs;

    private float time;
    private Sequence _ShakeSequence;

    public void EnableHud()
    {
        InitData();
        Singleton<GameManager>.Instance.DisableTouch();
        if (!_TransformDailyBonus.gameObject.activeSelf)
        {
            _TransformDailyBonus.gameObject.SetActive(true);
        }
        loadAnim();
    }

    public void InitData()
    {
        int claimCount = PlayerData._ClameDailyBonus;
        // Maps the claim count to a slot from 1 to 7 in the current week. For example, 1 gives 1,
        // 7 gives 7, 8 gives 1 and 10 gives 3. A count of 0 gives (-1)%7+1 = 0 in C#, so no slot
        // matches today.
        today = (claimCount - 1) % 7 + 1;
        // Counts up to 7 read table entries 0–6 with the accessory check; higher counts read
        // entries 7–13. Example: claimCount 10 gives startIndex 7, so i runs from 7 to 13, node
        // indexes from 0 to 6, and day numbers from 1 to 7.
        int startIndex = claimCount > 7 ? 7 : 0;

        Debug.Log("today:" + today);
        for (int i = startIndex;i < startIndex + 7; i++)
        {
            if (startIndex > 0)
            {
                // In the second week each node takes its entry and fish sprite directly by offset,
                // and accessory rewards get no special handling.
                _DailyNodes[i-startIndex].InitData(_DailyData.dailyBonusItems[i],today,i+1-startIndex);
                _DailyNodes[i-startIndex].InitFishIcon(_SpFishs[i-startIndex]);
            }
            else
            {
                if ( _DailyData.dailyBonusItems[i].Type == DailyBonusIds.Accessory)
                {
                    // Shows the accessory unless it is today's slot and its stored state is no longer
                    // ToBePurchase. In that case the matching entry seven places later is shown as
                    // fish instead.
                    if ((LoadItemProperty(PlayerData.LoadItemShopAccessory(_DailyData.dailyBonusItems[i].Value+string.Empty)) == AccessStateEnums.StateId.ToBePurchase ||
                        (today != (i + 1) && claimCount <= 7)))
                    {
                        _DailyNodes[i].InitData(_DailyData.dailyBonusItems[i],today,i + 1);
                        // C# evaluates arguments left to right, so FindIcon sets _AccessoryName
                        // before it is read as the second argument. If no ID matches, the icon is
                        // empty and the name left over from an earlier call is passed.
                        _DailyNodes[i].InitAccessoryData(FindIcon(_DailyData.dailyBonusItems[i].Value + string.Empty),_AccessoryName);
                    }
                    else
                    {
                        // The entry seven places later takes the slot, but the day number stays i
                        // + 1 so the node still lines up with today.
                        _DailyNodes[i].InitData(_DailyData.dailyBonusItems[i+7],today,i + 1);
                        // startIndex is 0 in this branch, so i-startIndex is the same as i.
                        _DailyNodes[i-startIndex].InitFishIcon(_SpFishs[i]);
                    }
                }
                else
                {
                    _DailyNodes[i].InitData(_DailyData.dailyBonusItems[i],today,i + 1);
                    _DailyNodes[i].InitFishIcon(_SpFishs[i]);
                }
                
            }
            
        }
        
    }


    public void DisableHud()
    {
        if (_TransformDailyBonus.gameObject.activeSelf)
        {
            _TransformDailyBonus.gameObject.SetActive(false);
        }
        StopAnim();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        //检查距离日期还有多少秒
        #region 每日弹礼包

        DateTime lastTime = DateTime.Parse(PlayerData._LastTimeShowGif);
        DateTime utcTime = Helper.GetUtcTime();
        // Seconds since the stored last-show time. The 79200 threshold below is 22 × 3600, which
        // is 22 hours.
        double spaceSeconds = (utcTime - lastTime).TotalSeconds;
        int vipLevel = VipManager.InstanceAwake().LoadCurrentVipGrade();
        // Once the flag is "true", the lucky gift opens on every close without the time check, as
        // long as bargain stays off.
        if ((!UnityCallAndroid.instance.bargain)&& (PlayerData.LoadTodayShow() == "true"))
        {
            UnityCallAndroid.instance.CloseBanner();
            LuckyGiftManager.Instance.EnableLuckyGift();
            return;
        }
        //如果距离上次超过了 22 个小时
        if (!UnityCallAndroid.instance.bargain  && spaceSeconds >= 79200)
        {
            // Saving the flag sends later closes through the branch above.
            PlayerData.SaveTodayShow("true");
            UnityCallAndroid.instance.CloseBanner();
            LuckyGiftManager.Instance.EnableLuckyGift();
            return;
        }

        #endregion
        // The stored value is compared as the text "false"; any other text, including an empty
        // one, takes the else branch.
        if (PlayerData.LoadVipClaim(vipLevel)== "false")
        {
            UnityCallAndroid.instance.CloseBanner();
            VipManager.Instance.EnableHud();
        }
        else
        {
            Singleton<GameManager>.Instance.EnableTouch();
            UnityCallAndroid.instance.CloseBanner();
            AdsManager.ExcuteShowBottomFunction(this);
        }

    }

    #region 找图片

    /// <summary>
    /// Scans every accessory and keeps the last match, which gives both the returned image and
    /// _AccessoryName. If nothing matches, it returns an empty string and leaves the name
    /// unchanged.
    /// </summary>
    public string FindIcon(string Id)
    {
        var icon = string.Empty;
        ItemAccessoryData[] accessoryDatas = _GroupData.LoadItemAccessory();
        for (int i = 0; i < accessoryDatas.Length; i++)
        {
            if (accessoryDatas[i].ID == Id)
            {
                icon = accessoryDatas[i].image;
                _AccessoryName = accessoryDatas[i].aname;
            }
        }
        return icon;
    }

    /// <summary>
    /// Turns the stored int into a state: 0, 1 and 2 map to their states, and any other value,
    /// including a negative one, counts as ToBePurchase.
    /// </summary>
    public AccessStateEnums.StateId LoadItemProperty(int flag)
    {
        switch (flag)
        {
            case 0:
                return AccessStateEnums.StateId.ToBePurchase;
            case 1:
                return AccessStateEnums.StateId.Recover;
            case 2:
                return AccessStateEnums.StateId.PutToScence;
            default:
                return AccessStateEnums.StateId.ToBePurchase;
        }
    }

    public void PlayAccessoryFx(Sprite IconSp)
    {
        // Each call makes a new copy of the effect under the hub, and the close button is then
        // shown.
        GameObject accessoryFx = Instantiate(_FxAccessory.gameObject, _CanvasAccessoryHub);
        accessoryFx.GetComponent<Image>().sprite = IconSp;
        accessoryFx.gameObject.SetActive(true);
        _TransClose.gameObject.SetActive(true);
    }

    #endregion

    #region 加鱼特效

    public void FxFish()
    {
        // If the pool has nothing to give, the effect is skipped, but the sound still plays and
        // the close button still shows.
        Transform newFx = PoolExtension.GetPool(PoolEnums.PoolId.FxFish);
        if (newFx != null)
        {
            newFx.transform.position = transform.position;
            newFx.gameObject.SetActive(true);
        }
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.Fish);
        _TransClose.gameObject.SetActive(true);

    }

    #endregion


    public void loadAnim()
    {
        // Skips building a new loop while one is already playing, so reopening the dialog does not
        // stack sequences.
        if (ReferenceEquals(null, _ShakeSequence) == false && _ShakeSequence.IsPlaying())
            return;

        time = 0.5f;
        _ShakeSequence = DOTween.Sequence();
        // Rotates to -3° over 0.5 s, then to +3° from 0.5 s to 1.0 s. SetLoops(-1) repeats this
        // one-second cycle endlessly.
        _ShakeSequence.Insert(0, _TransAdShake.DORotate(new Vector3(0, 0, -3), time, RotateMode.Fast));
        _ShakeSequence.Insert(time, _TransAdShake.DORotate(new Vector3(0, 0, 3), time, RotateMode.Fast));
        _ShakeSequence.SetEase(Ease.Linear);
        _ShakeSequence.SetLoops(-1);
        _ShakeSequence.Play();
    }

    public void StopAnim()
    {
        if (ReferenceEquals(null, _ShakeSequence) == false)
        {
            // Kill(false) stops the tween without jumping to its end, so the button keeps whatever
            // angle it had.
            _ShakeSequence.Kill(false);
        }
    }


    #region 双倍鱼

    public void LoadAd()
    {
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        UnityCallAndroid.instance.UnityRewardVideoIsLoad();
        // rewardIsLoad is read right after the load request; when it is false, the loading alert
        // is shown instead of the video.
        if (UnityCallAndroid.instance.rewardIsLoad == true)
        {
            AdsManager.ExecuteVideoAds(this, WatchAd);
        }
        else
        {
            ApplicationManager.Instance.AlertAdIsLoading();
        }
    }

    public void WatchAd()
    {
        // This is the reward callback: two fish buff are added and saved before the bonus report
        // and the effect.
        PlayerData.FishBuff += 2;
        PlayerData.SaveFishBuff();
        UnityCallAndroid.instance.Bonus(2, 5);
        FxFish();
        UnityCallAndroid.instance.StatisticsAccumulateEvent("Login_Ad_Event", "login", "login");
    }

    #endregion
}
