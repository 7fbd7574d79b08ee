/*
 * Shows the lucky-gift panel and tracks a saved "show today" preference kept as the strings "true"
 * and "false". Opening blocks touch, stamps the UTC show time and requests a banner. DiableHub
 * hands off to the VIP panel when the current grade's reward reads "false"; otherwise it restores
 * touch and bottom ads like DisableLuckyGift.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;
using DG.Tweening;

public class LuckyGiftManager : Singleton<LuckyGiftManager>
{
    public Transform _TransLuckyGift;
    public bool _TodayShow;
    public Image ImgShowLuckyGift;
    public Image ImgDisLuckyGift;


    public void EnableLuckyGift()
    {
        Singleton<GameManager>.Instance.DisableTouch();
        _TransLuckyGift.gameObject.SetActive(true);
        PlayerData._LastTimeShowGif = Helper.GetUtcTimeString();
        PlayerData.SaveLastTimeShowGif();
        UpdateTodayShow();
        AdsManager.ExcuteBannerAds(this, delegate
        {
            UnityCallAndroid.instance.ShowBanner();
        });
    }
    public void DisableLuckyGift()
    {
        _TransLuckyGift.gameObject.SetActive(false);

        Singleton<GameManager>.Instance.EnableTouch();
        UnityCallAndroid.instance.CloseBanner();
        AdsManager.ExcuteShowBottomFunction(this);
    }
    public void DiableHub()
    {
        _TransLuckyGift.gameObject.SetActive(false);

        int _CurrentVipGrade = Singleton<VipManager>.InstanceAwake().LoadCurrentVipGrade();
        if (PlayerData.LoadVipClaim(_CurrentVipGrade) == "false")
        {
            // Touch is not re-enabled in this branch; only the banner closes before the VIP HUD
            // opens.
            UnityCallAndroid.instance.CloseBanner();
            Singleton<VipManager>.Instance.EnableHud();
        }
        else
        {
            Singleton<GameManager>.Instance.EnableTouch();
            UnityCallAndroid.instance.CloseBanner();
            AdsManager.ExcuteShowBottomFunction(this);

        }
    }
    public void TapOnButton()
    {
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);

    }
    public void BtnLoadBargain()
    {

        UnityCallAndroid.instance.BargainPrice();
        SoundManagerExtension.PlayAudioSound(this, AudioEnums.SoundId.TapOnButton);
    }

    public void UpdateTodayShow()
    {
        // Any stored value other than "false" counts as shown, so unexpected values select the
        // second image and set _TodayShow to true.
        if (PlayerData.LoadTodayShow() == "false")
        {
            ImgShowLuckyGift.gameObject.SetActive(true);
            ImgDisLuckyGift.gameObject.SetActive(false);
            _TodayShow = false;
        }
        else
        {
            ImgShowLuckyGift.gameObject.SetActive(false);
            ImgDisLuckyGift.gameObject.SetActive(true);
            _TodayShow = true;
        }
    }
    public void BtnChangeTodayShow()
    {
        // Flips the flag, saves it as text and rereads it through UpdateTodayShow, so the images
        // and the flag follow what was stored.
        _TodayShow = !_TodayShow;
        PlayerData.SaveTodayShow(_TodayShow == true ? "true" : "false");
        UpdateTodayShow();
    }
}
