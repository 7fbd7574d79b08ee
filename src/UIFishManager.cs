/*
 * Drives the fish-feeding panel, where fish or a rewarded video extend PlayerData.BuffTime.
 * EnableFish shows the panel and calls Init, which reads the saved buff and ad state; UpdateTime
 * is fed from outside while the panel is open to tick the text and progress bars. UseFishAddMood
 * spends one fish and WatchAd grants the same extension for free; both go through UpdateBuff,
 * which clamps to ConfigData.BuffTime. The rewardIsLoad flag on UnityCallAndroid, also read by
 * FishShopManager, is cleared here once an ad starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIFishManager : MonoBehaviour
{
    [Header("UI")]
    [SerializeField]
    private Text _TextBuffTime;
    [SerializeField]
    private Text _TextFishCount;
    [SerializeField]
    private Text _TextDescribe;
    [SerializeField]
    private Image[] timeProgressImg;
    [SerializeField]
    private Image _ImageCheckUseIme;
    [SerializeField]
    private Button _WatchAds;
    [SerializeField]
    private SpriteRenderer _SpriteCheckUseIme;
    public Button freeAdObj;
    public Button useFishObj;
    [Header("Data")]
    [SerializeField]
    private Sprite _SpriteUseIme;
    [Header("Data")]
    [SerializeField]
    private Sprite _SpriteDontUseIme;
    [SerializeField]
    private Color DisEnableColor;
    [SerializeField]
    private Color EnableColor;
    [SerializeField]
    private Transform _TransformFish;
    [SerializeField]
    private Transform _TransformFeedHui;
    /// <summary>
    /// Working copy of the buff time: UpdateBuffTime reloads it from PlayerData, UpdateTime
    /// overwrites it, and UpdateBuff extends it and writes it back.
    /// </summary>
    int buffTime;
    public ParticleSystem FishPs;
    public bool NeedShowFishFx;

    public AdData adData;
    public Image _AdIconImg;
    public GameObject helpNoteDlg;
    public bool showhelp = false;
    public void Init()
    {
        // Records whether the buff was empty on opening; DiableFish plays the big heart effect
        // only if the buff became nonzero during this visit.
        NeedShowFishFx = (PlayerData.BuffTime == 0);


        _TextFishCount.text = "x1";
        UpdateFishEnable();
        UpdateUseFishState();
        UpdateBuffTime();
        helpNoteDlg.SetActive(false);

        //视频广告
        InitAd();
    }


    void Update()
    {
    }
    void InitAd()
    {
        //先获取是否已经加载
        UnityCallAndroid.instance.UnityRewardVideoIsLoad();
        _WatchAds.gameObject.GetComponent<Image>().sprite = (UnityCallAndroid.instance.rewardIsLoad == true) ? adData._AdEnableBg : adData._AdDiableBg;
        _AdIconImg.sprite = (UnityCallAndroid.instance.rewardIsLoad == true) ? adData._AdEnableIcon : adData._AdDiableIcon;
    }
    public void DiableAd()
    {
        _WatchAds.gameObject.GetComponent<Image>().sprite = adData._AdDiableBg;
        _AdIconImg.sprite = adData._AdDiableIcon;
        // Clearing the flag makes the next tap show the loading alert until the flag is set true
        // again.
        UnityCallAndroid.instance.rewardIsLoad = false;
    }



    void UpdateUseFishState()
    {
        ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.RefreshFishCount, null);
    }

    public void UpdateBuffTime()
    {
        buffTime = PlayerData.BuffTime;
        UpdateFishEnable();
        _TextBuffTime.text = Helper.ConvertToTime(buffTime);
        UpdateTimeProgress();
        PlayerData.BuffTime = buffTime;
        PlayerData.SaveBuffTime();
        ActionManagerExtension.PostActionEvent(this, ActionEnums.ActionID.BuffTimeUpdate, null);

    }
    void UpdateTimeProgress()
    {
        // One bar per started 150 units: buffTime 400 gives ceil(2.67) = 3 bars, 300 gives 2, 0
        // gives none; counts beyond timeProgressImg.Length light every bar.
        int imageCount = Mathf.CeilToInt(buffTime / 150f);
        for (int i = 0; i < timeProgressImg.Length; i++)
        {
            if (i < imageCount)
            {
                timeProgressImg[i].gameObject.SetActive(true);
            }
            else
            {
                timeProgressImg[i].gameObject.SetActive(false);
            }
        }

    }

    public void UpdateFishEnable()
    {
        // The grey overlay shows when no fish are held, and also when the buff equals
        // ConfigData.BuffTime exactly, which additionally disables the use button.
        if (PlayerData.FishBuff - 1 < 0)
        {
            _TransformFeedHui.gameObject.SetActive(true);
        }
        else
        {
            _TransformFeedHui.gameObject.SetActive(false);
        }
        if (buffTime == ConfigData.BuffTime)
        {
            useFishObj.interactable = false;
            _TransformFeedHui.gameObject.SetActive(true);
        }
        else
        {
            useFishObj.interactable = true;
        }

    }


    public void EnableFish()
    {
        _TransformFish.gameObject.SetActive(true);
        Init();
    }

    public void UpdateTime(int time)
    {
        // Ignored while the panel is hidden or for negative times, so stray ticks neither
        // overwrite buffTime nor touch the UI.
        if (_TransformFish.gameObject.activeSelf && time >= 0)
        {
            _TextBuffTime.text = Helper.ConvertToTime(time);
            buffTime = time;
            UpdateTimeProgress();
            UpdateFishEnable();
        }
    }

    public void DiableFish()
    {
        _TransformFish.gameObject.SetActive(false);
        PlayerData.SaveFishBuff();
        if (NeedShowFishFx)
        {
            if (PlayerData.BuffTime!=0)
            {
                Transform heartBig = PoolExtension.GetPool(PoolEnums.PoolId.FxBigHeart);
                if (heartBig == null)
                {
                    return;
                }
                heartBig.position = Vector3.zero;
                heartBig.gameObject.SetActive(true);
            }
            
        }
    }

    public void WatchAddFish()
    {
        Debug.Log("LoadIsReady:WatchAddFish" + Singleton<FishManager>.Instance.LoadIsReady());
        // Nothing runs, not even the sound or statistic, until FishManager reports ready.
        if (!Singleton<FishManager>.Instance.LoadIsReady())
        {
            return;
        }
        LoadRewardAd();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);

        UnityCallAndroid.instance.StatisticsAccumulateEvent("Feed_Event", new string[2] { "Level", string.Concat(PlayerData.LastLevelUnlocked, string.Empty) });
    }

    public void ChangeUseIme()
    {
        UpdateUseFishState();
    }

    public void UseFishAddMood()
    {
        // Needs at least one fish; otherwise the need-fish prompt opens and nothing is spent.
        if (PlayerData.FishBuff - 1 < 0)
        {
            Singleton<UIGameManager>.Instance.NeedFish(false);
            return;
        }
        PlayerData.FishBuff -= 1;
        UpdateBuff();
        UpdateUseFishState();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        TutorialManagerExtension.PostCompletedTutorial(this, TutorialEnums.TutorialId.HowToUseFish);
        UnityCallAndroid.instance.StatisticsAccumulateEvent("Feed_Event", new string[2] { "Level", string.Concat(PlayerData.LastLevelUnlocked, string.Empty) });
        PlayerData._UseFeedTimes++;
        PlayerData.SaveUseFeed();
        Singleton<TaskManager>.Instance.RefreshTaskState();
        UnityCallAndroid.instance.Buy("Feed", 1, 1);
    }

    private void UpdateBuff()
    {
        _TextFishCount.text = "x1";
        // Example: buffTime 500, FishDoubleTime 300 and BuffTime 600 give 600; time past the cap
        // is lost.
        buffTime = Mathf.Clamp(buffTime + ConfigData.FishDoubleTime, 0, ConfigData.BuffTime);
        PlayerData.BuffTime = buffTime;
        PlayerData.SaveBuffTime();
        UpdateBuffTime();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.Mew_Happy_Long);
    }

    void PlayFishFx()
    {
        Transform fishFx = PoolExtension.GetPool(PoolEnums.PoolId.FxFish);
        if (fishFx != null)
        {
            fishFx.transform.position = transform.position;
            fishFx.gameObject.SetActive(true);
        }
    }
    public void LoadRewardAd()
    {
        if (UnityCallAndroid.instance.rewardIsLoad)
        {
            AdsManager.ExecuteVideoAds(this, WatchAd);
            DiableAd();
        }
        else
        {
            Singleton<ApplicationManager>.Instance.AlertAdIsLoading();
        }
    }

    /// <summary>
    /// Reward callback from LoadRewardAd; unlike UseFishAddMood it spends no fish and fires no
    /// statistic, task refresh or purchase report.
    /// </summary>
    public void WatchAd()
    {
        Debug.Log("WatchAd,=============");
        UpdateBuff();
        UpdateUseFishState();
        PlayerData._UseFeedTimes++;
        PlayerData.SaveUseFeed();
    }
    public void HelpClick()
    {
        helpNoteDlg.SetActive(true);
    }
    public void HideHelpClick()
    {
        helpNoteDlg.SetActive(false);
    }

    public Vector3 GetClickFishPoi()
    {
        return useFishObj.transform.position;
    }
}
