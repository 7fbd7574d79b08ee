/*
 * Fills one day slot of the daily bonus panel from a DailyBonusItem. InitData compares the slot's
 * day with today to choose its look and check state. For today's slot it plays a check fill whose
 * completion grants the reward. InitAccessoryData and InitFishIcon set the slot's icon, which the
 * accessory reward also passes to its effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MEC;

public class DailyBonusItemNode : MonoBehaviour
{
    public DailyBonusItem _DailyBonusData;
    public Transform _TransFishHub;
    public Transform _AccessoryHub;
    public Transform _CheckHub;
    public Text _TextFishNum;
    public Transform _TransToday;
    public Image _ImgTodayBg;
    public Sprite _TodaySp;
    public Sprite _OtherDaySp;
    public Image _ImgIcon;

    public Transform _TransDay;

    public int _CurrentDay = 0;

    //初始化数据
    public void InitData(DailyBonusItem _dailyData,int Today,int currentDay)
    {
        _DailyBonusData = _dailyData;

        // Exactly one of the today marker and the day marker is active.
        _TransToday.gameObject.SetActive(Today == currentDay);
        _TransDay.gameObject.SetActive(!(Today == currentDay));

        // Day 7 keeps its own background sprite; other days switch between the today sprite and
        // the other-day sprite.
        if(currentDay != 7)
            _ImgTodayBg.sprite = Today == currentDay ? _TodaySp : _OtherDaySp;
        
        //奖励的节点数据初始化
        if (_dailyData.Type == DailyEnum.DailyBonusIds.Accessory)
        {
            _TransFishHub.gameObject.SetActive(false);

            // _AccessoryHub is null-checked on both branches, but the fish hub is not.
            if(null != _AccessoryHub)
                _AccessoryHub.gameObject.SetActive(true);
        }
        else
        {
            _TransFishHub.gameObject.SetActive(true);

            if(null != _AccessoryHub)
                _AccessoryHub.gameObject.SetActive(false);

            // For example, a Value of 3 shows "x3".
            _TextFishNum.text = "x" + _dailyData.Value + "";
        }

        if (Today == currentDay)
        {
            _CheckHub.gameObject.SetActive(true);

            float fill = 0f;
            
            // Tweens a local float from 0 to 1 over 1.5 s after a 1 s delay, so the reward is
            // granted about 2.5 s after InitData.
            DOTween.To(() => fill, x => fill = x, 1f, 1.5f).SetDelay(1f).OnUpdate(() =>
            {
                _CheckHub.gameObject.GetComponent<Image>().fillAmount = fill;
            }).OnComplete(() =>
            {
                _CheckHub.gameObject.GetComponent<Image>().fillAmount = 1f;
                 //领取奖励
                 if (_dailyData.Type == DailyEnum.DailyBonusIds.Fish)
                 {
                    //鱼奖励添加
                    Singleton<DailyBonusManager>.Instance.FxFish();

                    // The fish amount is added to FishBuff and saved at once.
                    PlayerData.FishBuff += _DailyBonusData.Value;
                    PlayerData.SaveFishBuff();
                    
                    UnityCallAndroid.instance.Bonus(_DailyBonusData.Value, 5);

                 }
                 else
                 {
                    //配件奖励添加
                    Singleton<DailyBonusManager>.Instance.PlayAccessoryFx(_ImgIcon.sprite);

                    // Every type other than Fish takes this branch: Value goes to TaskUnlockAcc,
                    // and the slot's current icon goes to the effect.
                    Singleton<ShopAccessoryManager>.Instance.TaskUnlockAcc(_dailyData.Value);
                 }
             });
        }
        else if (currentDay < Today)
        {
            // Past days show a full check with no animation and grant nothing.
            _CheckHub.gameObject.SetActive(true);
            _CheckHub.gameObject.GetComponent<Image>().fillAmount = 1f;
        }
        else if (currentDay > Today)
        {
            _CheckHub.gameObject.SetActive(false);
        }
    }

    public void InitAccessoryData(string imgIconPath,string accessoryName)
    {
        _ImgIcon.sprite = Resources.Load<Sprite>(imgIconPath);
        _ImgIcon.SetNativeSize();
        // The accessory hub must carry a Text component, which shows the accessory name.
        _AccessoryHub.gameObject.GetComponent<Text>().text = accessoryName;
    }

    public void InitFishIcon(Sprite sp)
    {
        // Slots with no icon image skip this.
        if (null != _ImgIcon)
        {
            _ImgIcon.sprite = sp;
            _ImgIcon.SetNativeSize();
        }
        
    }
}
