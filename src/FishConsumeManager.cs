/*
 * Opens and closes the lucky cat panel. Opening blocks game touch, gives each cat component its
 * fish cost and hourly earning from either the old-version or new-version arrays, and requests a
 * banner. Closing restores touch, hides the banner, shows the bottom ad, and opens the VIP tips if
 * isNeedCoin was set while the panel was open.
 */
using UnityEngine;

public class FishConsumeManager : Singleton<FishConsumeManager>,IDialog
{
    [SerializeField]
    private Transform _TransLuckyCat;
    [SerializeField]
    private LuckyCatComponent[] ChildTransforms;
    public int[] _oldVersionEarningHour;
    public int[] _oldVersionFishConsume;
    public int[] _newVersionEarningHour;
    public int[] _NewVersionFishConsume;
    public bool isNeedCoin=false;
    void Start()
    {
        
    }


    public void EnableHud()

    {
        Singleton<GameManager>.Instance.DisableTouch();
        if (!_TransLuckyCat.gameObject.activeSelf)
        {
            _TransLuckyCat.gameObject.SetActive(true);
        }
        UpdateEnableState();
        AdsManager.ExcuteBannerAds(this, () => { UnityCallAndroid.instance.ShowBanner(); });
    }



    public void UpdateEnableState()
    {
        // All four arrays are read by component index, so each must be at least as long as
        // ChildTransforms.
        for (int i = 0; i < ChildTransforms.Length; i++)
        {
            if (UnityCallAndroid.instance._IsOldVersionLittleFish == true)
            {

                ChildTransforms[i].UpdateData(_oldVersionFishConsume[i], _oldVersionEarningHour[i]);
            }
            else
            {
                ChildTransforms[i].UpdateData(_NewVersionFishConsume[i], _newVersionEarningHour[i]);
            }

            // Each component gets its numbers before InitProfit and UpdateFishEnable run.
            ChildTransforms[i].InitProfit();
            ChildTransforms[i].UpdateFishEnable();
        }
    }


    public void DisableHud()
    {
        Singleton<GameManager>.Instance.EnableTouch();
        if (_TransLuckyCat.gameObject.activeSelf)
        {
            _TransLuckyCat.gameObject.SetActive(false);
        }
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
        UnityCallAndroid.instance.CloseBanner();
        AdsManager.ExcuteShowBottomFunction(this);
        //检查金币不足导致的购买效果，
        if (isNeedCoin==true)
        {
            TipsManager.Instance.OpenVipTips();
        }
        // The flag is cleared on every close, so one shortage opens the VIP tips only once.
        isNeedCoin = false;
    }
}
