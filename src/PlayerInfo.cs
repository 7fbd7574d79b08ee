/*
 * Moves the player's save between local PlayerData and the shared PlayerInfoData object, in both
 * directions. GetPlayerInfo gathers scalar values and calls the builder methods, which pack lists
 * (quests, accessories, scene cats, shop prices, VIP claims) into text made of comma-separated
 * records with pipe-separated fields. PlayerInfoDataToJson then copies everything into
 * PlayerInfoData and logs it as JSON. SetPlayerInfoDataFormHttp goes the other way: it parses
 * those texts with FixData in the matching Set methods and saves each value through PlayerData, so
 * builders and parsers must keep the same field order per record.
 */
using AccessStateEnums;
using SimpleJSON;
using FilenameEnums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using TaskRewardTypeEnums;


//玩家資訊
public class PlayerInfo : Singleton<PlayerInfo>
{
    public string PlayerID;
    public string FishAmount;//魚數量
    public string CoinAmount;//金幣數量
    public int CoinUnit;//金幣單位
    public int Level;//玩家等級
    public int CatMaxLevel;//貓的合成最高等級，當前所有貓最高等級
    /// <summary>
    /// Filled by GetCatInScene as "scene|slot|level" records for scene index 0, 1 and 2
    /// respectively; empty when that scene holds no cats.
    /// </summary>
    public string CatsInScene1;//貓_場景1貓等級與位置
    public string CatsInScene2;//貓_場景2貓等級與位置
    public string CatsInScene3;//貓_場景3貓等級與位置
    /// <summary>
    /// Filled by GetAccessoryID2 as "id|state|x|y" records, one per accessory whose state is not
    /// ToBePurchase.
    /// </summary>
    public string GetAccessoryID;//配件的裝備狀態
    public string VipPoints;//所獲得的VIP點數
    /// <summary>
    /// Filled by CheckTaskProgress as "id|state" records for quests of type 0;
    /// AchievementFinishState holds the same for type 1.
    /// </summary>
    public string FishDailyState;//每日任務的狀態
    /// <summary>
    /// Filled by CatInShop as "level|times|fish" records for every level from 1 up to the highest
    /// unlocked level.
    /// </summary>
    public string BuyCatNeedFish;//商店買貓的魚需求
    public string NoAdsState;//免廣告狀態
    public string NewPlayerState;//新手狀態
    public string AchievementFinishState;//成就狀態資訊
    /// <summary>
    /// Filled by GetVipData as "n|claim" records, with n counting from 1.
    /// </summary>
    public string VipGetState;//vip 每日獎勵狀態
    public string FirstLaunchTime;//首次登入時間


    public int MergeTimes;//合成次數
    public int ClickTimerTimes;//點擊計數器次數
    public int BuyCatsTimes;//購買貓次數
    public int SeeAdTimes;//觀看廣告次數
    public int UseFeedTimes;//使用營養品次數
    public int SpinWheelLuckyTimes;//轉輪幸運次數
    public int ClickOnCat;//點擊貓
    public int AchivementMergeCat;//成就合成貓
    public int PreDailyBonus;//上次登入產出
    public string LastTimeDailyBonus;//上次登入產出的時間
    public int ClameDailyBonus;//已經領取了，沒有就去Share影片

    public string LastTimeOnline;//上次玩家登出的時間

    /// <summary>
    /// Quest list read by CheckTaskProgress; each quest's Quests_Type decides which state text it
    /// lands in.
    /// </summary>
    [SerializeField]
    QuestData _QuestDatas;

    /// <summary>
    /// Accessory list walked by GetAccessoryID2.
    /// </summary>
    [SerializeField]
    AccessoryGroupData _GroupData;

    /// <summary>
    /// Looked up per cat level by CatInShop to supply the price passed to PlayerData.LoadFishPrice.
    /// </summary>
    [SerializeField]
    ItemNodeGroupData _ItemNodeGroupData;

    /// <summary>
    /// Only the length of its vipDatas is used, to decide how many VIP entries GetVipData writes.
    /// </summary>
    [SerializeField]
    VipData _VipData;

    /// <summary>
    /// Separates fields inside one record, while Split_Char_2 separates records; FixData splits on
    /// the same two characters as literals, so a change here must be matched there.
    /// </summary>
    string Split_Char_1 = "|";
    string Split_Char_2 = ",";

    private void Start()
    {
       

    }


    /// <summary>
    /// Refreshes every field from PlayerData and ends by pushing them into PlayerInfoData, so the
    /// builder calls must run before PlayerInfoDataToJson or stale text would be copied.
    /// </summary>
    public void GetPlayerInfo()
    {
        this.PlayerID = "玩家ID";

        // Numbers become text by concatenation with an empty string; SetPlayerInfoDataFormHttp
        // parses them back with TryParse.
        this.FishAmount = PlayerData.FishBuff + string.Empty;

        this.CoinAmount = PlayerData.Coins + string.Empty;

        this.CoinUnit = PlayerData.CoinUnit;

        this.CatMaxLevel = PlayerData.LastLevelUnlocked;

        this.Level = PlayerData.Level;

        this.VipPoints = PlayerData._MoneyPay + string.Empty;

        // These two states are always sent empty; nothing here reads them from PlayerData.
        this.NoAdsState = string.Empty;

        this.NewPlayerState = string.Empty;

        this.MergeTimes = PlayerData._MergeTimes;

        this.ClickTimerTimes = PlayerData._ClickTimerTimes;

        this.BuyCatsTimes = PlayerData._BuyCatsTimes;

        this.SeeAdTimes = PlayerData._SeeAdTimes;

        this.UseFeedTimes = PlayerData._UseFeedTimes;

        this.SpinWheelLuckyTimes = PlayerData._SpinWheelLuckyTimes;

        this.ClickOnCat = PlayerData._ClickOnCat;

        this.AchivementMergeCat = PlayerData._AchivementMergeCat;

        // Each builder clears its own text first, so calling GetPlayerInfo again rebuilds the
        // texts rather than appending to them.
        GetAccessoryID2();

        CheckTaskProgress();

        GetCatInScene();

        CatInShop();

        GetVipData();

        this.FirstLaunchTime = PlayerData.LoadFirstLaunchTimeToString();

        this.PreDailyBonus = PlayerData._PreTimeDay;

        this.LastTimeDailyBonus = PlayerData._LastTimeDailyBonus;

        this.ClameDailyBonus = PlayerData._ClameDailyBonus;

        this.LastTimeOnline = PlayerData._LastTimeOnline;

        PlayerInfoDataToJson();

    }

    //刪除所有本機存檔資料
    public void DeleteAllData()
    {

        // PlayerPrefs.DeleteAll removes every key of the app, not only the ones this class writes;
        // Save then flushes the deletion to storage.
        PlayerPrefs.DeleteAll();

        PlayerPrefs.Save();
    }
    
    //檢查目前的每日任務狀態
    public void CheckTaskProgress()
    {

        // Both texts are reset before the loop because the loop only appends.
        this.FishDailyState = string.Empty;
        this.AchievementFinishState = string.Empty;

        for (int i = 0; i < _QuestDatas.propertyItems.Count; i++)
        {
            QuestItem _item = _QuestDatas.propertyItems[i];

            // Quest types other than 0 and 1 are left out of both texts. Example: quests 1001
            // (type 0, state 1) and 1002 (type 0, state 0) give FishDailyState "1001|1,1002|0".
            if (_item.Quests_Type == 0)
            {
                // The first record has no leading comma and later ones get one; every builder
                // below repeats this pattern.
                if (FishDailyState == string.Empty)
                {
                    // The task state is written as its integer value, which SetTask casts back to
                    // TaskState.
                    FishDailyState += _item.ID + Split_Char_1 + (int)PlayerData.LoadTaskState(_item.ID);
                }
                else
                {
                    FishDailyState += Split_Char_2 + _item.ID + Split_Char_1 + (int)PlayerData.LoadTaskState(_item.ID);
                }

            }
            else if (_item.Quests_Type == 1)
            {
              
                if (AchievementFinishState == string.Empty)
                {
                    AchievementFinishState += _item.ID + Split_Char_1 + (int)PlayerData.LoadTaskState(_item.ID);
                }
                else
                {
                    AchievementFinishState += Split_Char_2 + _item.ID + Split_Char_1 + (int)PlayerData.LoadTaskState(_item.ID);
                }

            }
        }

    }


    //取得玩家目前的配件資訊
    public void GetAccessoryID2()
    {

        this.GetAccessoryID = string.Empty;
        // LoadItemAccessory is called again for the bound and for the element on each pass, so the
        // list it returns must stay the same while this loop runs.
        for (int i = 0; i < _GroupData.LoadItemAccessory().Length; i++)
        {

            string _accessoryId = _GroupData.LoadItemAccessory()[i].ID;
            int _tagFlag = PlayerData.LoadItemShopAccessory(_accessoryId);
            // Turns the stored flag into a state; flag 0 or any unknown flag maps to ToBePurchase,
            // and such accessories are skipped.
            StateId _state = LoadItemProperty(_tagFlag);

            //先把未購買的過濾掉，等有狀態出現才做事件
            if (_state != StateId.ToBePurchase)
            {
                int[] _poi = PlayerData.LoadAccessoryPoi(_accessoryId);
                // An accessory with no saved position is written at 0,0 so every record keeps four
                // fields, which SetAccessory indexes up to [3].
                if (_poi == null)
                {
                    _poi = new int[2] { 0, 0 };
                }

                if (this.GetAccessoryID == string.Empty)
                {
                    // The state is written as the integer of its StateId, followed by the x and y
                    // position.
                    this.GetAccessoryID += _accessoryId + Split_Char_1 + ((int)_state) + Split_Char_1 + _poi[0] + Split_Char_1 + _poi[1];
                }
                else
                {
                    this.GetAccessoryID += Split_Char_2 + _accessoryId + Split_Char_1 + ((int)_state) + Split_Char_1 + _poi[0] + Split_Char_1 + _poi[1];
                }
            }


        }


    }

    //取得物件的屬性,當已經購買時給予的狀態
    public StateId LoadItemProperty(int flag)
    {
        if (flag == 0)
        {
            return StateId.ToBePurchase;
        }
        else if (flag == 1)
        {
            return StateId.Recover;
        }
        else if (flag == 2)
        {
            return StateId.PutToScence;
        }

        return StateId.ToBePurchase;
    }


    //取得場景內的貓貓的等極與座標
    public void GetCatInScene()
    {
        CatsInScene1 = string.Empty;
        CatsInScene2 = string.Empty;
        CatsInScene3 = string.Empty;

        // Scenes are fixed at three, indexes 0 to 2, each with GameManager.SingleMaxroomSize
        // slots.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < GameManager.Instance.SingleMaxroomSize; j++)
            {
                int _catLevel = PlayerData.LoadLevelItemStatic(i, j);

                // A level of -1 marks an empty slot and produces no record.
                if (_catLevel == -1)
                {
                    continue;
                }

                if (i == 0)
                {
                    if (CatsInScene1 == string.Empty)
                    {
                        // The scene index is repeated in each record so SetSceneCat can place it
                        // without knowing which text it came from. Example: a level 6 cat in slot
                        // 12 of the first scene gives "0|12|6".
                        CatsInScene1 += i + Split_Char_1 + j + Split_Char_1 + _catLevel;
                    }
                    else
                    {
                        CatsInScene1 += Split_Char_2 + i + Split_Char_1 + j + Split_Char_1 + _catLevel;
                    }

                }
                else if (i == 1)
                {
                    if (CatsInScene2 == string.Empty)
                    {
                        CatsInScene2 += i + Split_Char_1 + j + Split_Char_1 + _catLevel;
                    }
                    else
                    {
                        CatsInScene2 += Split_Char_2 + i + Split_Char_1 + j + Split_Char_1 + _catLevel;
                    }

                }
                else if (i == 2)
                {
                    if (CatsInScene3 == string.Empty)
                    {
                        CatsInScene3 += i + Split_Char_1 + j + Split_Char_1 + _catLevel;
                    }
                    else
                    {
                        CatsInScene3 += Split_Char_2 + i + Split_Char_1 + j + Split_Char_1 + _catLevel;
                    }
                }
               
            }
        }




    }


    //商城中魚的需求量與次數
    public void CatInShop()
    {
        BuyCatNeedFish = string.Empty;
        //由1開始記錄玩家購買貓商城的次數
        for (int i = 1; i <= PlayerData.LastLevelUnlocked; i++)
        {

          // Expected to return an entry for every level in that range; its fish_price is the value
          // handed to LoadFishPrice.
          ItemNodeData _Data = _ItemNodeGroupData.GetBuyItemLevel(i);

          int _needFish = PlayerData.LoadFishPrice(i, _Data.fish_price);//魚需求量

          int _times = PlayerData.LoadBuyTimes(i);//次數

          if (BuyCatNeedFish == string.Empty)
          {
              BuyCatNeedFish += i + Split_Char_1 + _times + Split_Char_1 + _needFish;
          }
          else
          {
              BuyCatNeedFish += Split_Char_2 + i + Split_Char_1 + _times + Split_Char_1 + _needFish;
          }

        }
    }

    //vip 每日獎勵的領取狀態
    public void GetVipData()
    {
        VipGetState = string.Empty;
        //由1開始記錄玩家vip的狀態
        for (int i = 0; i < _VipData.vipDatas.Length; i++)
        {

            if (VipGetState == string.Empty)
            {
                // Evaluated left to right, i + 1 is added as integers before meeting the string,
                // so i = 0 writes "1|...".
                VipGetState += i + 1 + Split_Char_1 + PlayerData.LoadVipClaim(i + 1);
            }
            else
            {
                // Parentheses are needed here because the text comes first: without them i = 1
                // would append ",11" instead of ",2".
                VipGetState += Split_Char_2 + (i + 1) + Split_Char_1 + PlayerData.LoadVipClaim(i + 1);
            }

        }
    }



    //計算離線獎勵
    public void OfflineEarning()
    {

        // An empty stored text (an imported record with no last-online time) counts as now.
        DateTime _lastOnlineTime = PlayerData._LastTimeOnline == string.Empty ? Helper.GetUtcTime() : DateTime.Parse(PlayerData._LastTimeOnline);

        DateTime _Now = Helper.GetUtcTime();

        // Logs the raw stored text, not the parsed _lastOnlineTime, next to the current UTC time.
        Debug.Log("离线时间：" + PlayerData._LastTimeOnline + "," + _Now);

    }

    /// <summary>
    /// Writes the claimed value, its time and the previous bonus straight to PlayerData;
    /// SetPlayerInfoDataFormHttp uses it to apply downloaded values.
    /// </summary>
    public void SetDailyBonus(int dailyBonus, string time,int preDailyBonus)
    {
        // The in-memory value is set first because SaveDailyBonus is passed that same field.
        PlayerData._ClameDailyBonus = dailyBonus;
        PlayerData.SaveDailyBonus(PlayerData._ClameDailyBonus);


        PlayerData.SaveLastTimeDailyBonus(time);

        PlayerData.SavePreDailyBonus(preDailyBonus);
    }


    /// <summary>
    /// Clears both bonus counts and stamps the current time from Helper.GetNowToString.
    /// </summary>
    public void ResetDailyBonus()
    {
        PlayerData._ClameDailyBonus = 0;
        PlayerData.SaveDailyBonus(PlayerData._ClameDailyBonus);

        PlayerData.SaveLastTimeDailyBonus(Helper.GetNowToString());

        PlayerData.SavePreDailyBonus(0);
    }

    public void ResetDailyTask(bool ClearVipDaily)
    {
        // A fixed old timestamp is stored so the last daily task time reads as long past before
        // TaskManager reinitialises.
        PlayerData._LastTimeDailyTask = "01/01/1940 00:00:00";
        PlayerData.SaveLastTimeTask();

        TaskManager.Instance.ResetInit();

        // When false, the VIP claims last captured in PlayerInfoData.VipGetState are written back
        // after the task reset; that text is only as fresh as the last GetPlayerInfo or download.
        if (ClearVipDaily == false)
        {
            SetVipDaily(PlayerInfoData.GetInstance().VipGetState);
        }

    }

    /// <summary>
    /// Zeros the free fish count, stamps the last free ad time with the current UTC time, then
    /// saves both.
    /// </summary>
    public void ResetFreeFish()
    {
        PlayerData._FreeFishTimes = 0;
        PlayerData._LastTimeFreeAd = Helper.GetUtcTimeString();

        PlayerData.SaveLastTimeWatchAd();
        PlayerData.SaveFreeFishTime();
    }

    #region 設定資料格式與下載的file
    public void PlayerInfoDataToJson()
    {

        PlayerInfoData.GetInstance().PlayerID = PlayerID;

        PlayerInfoData.GetInstance().FishAmount = FishAmount;

        PlayerInfoData.GetInstance().CoinAmount = CoinAmount;

        PlayerInfoData.GetInstance().CoinUnit = CoinUnit;

        PlayerInfoData.GetInstance().Level = Level;

        PlayerInfoData.GetInstance().CatMaxLevel = CatMaxLevel;

        PlayerInfoData.GetInstance().CatsInScene1 = CatsInScene1;

        PlayerInfoData.GetInstance().CatsInScene2 = CatsInScene2;

        PlayerInfoData.GetInstance().CatsInScene3 = CatsInScene3;

        PlayerInfoData.GetInstance().GetAccessoryID = GetAccessoryID;

        PlayerInfoData.GetInstance().VipPoints = VipPoints;

        PlayerInfoData.GetInstance().VipGetState = VipGetState;

        PlayerInfoData.GetInstance().FishDailyState = FishDailyState;

        PlayerInfoData.GetInstance().BuyCatNeedFish = BuyCatNeedFish;

        PlayerInfoData.GetInstance().NoAdsState = NoAdsState;

        PlayerInfoData.GetInstance().NewPlayerState = NewPlayerState;


        PlayerInfoData.GetInstance().AchievementFinishState = AchievementFinishState;

        PlayerInfoData.GetInstance().MergeTimes = MergeTimes;

        PlayerInfoData.GetInstance().ClickTimerTimes = ClickTimerTimes;

        PlayerInfoData.GetInstance().BuyCatsTimes = BuyCatsTimes;

        PlayerInfoData.GetInstance().SeeAdTimes = SeeAdTimes;

        PlayerInfoData.GetInstance().UseFeedTimes = UseFeedTimes;

        PlayerInfoData.GetInstance().SpinWheelLuckyTimes = SpinWheelLuckyTimes;

        PlayerInfoData.GetInstance().ClickOnCat= ClickOnCat;

        PlayerInfoData.GetInstance().AchivementMergeCat = AchivementMergeCat;

        // These two ids are fixed literal values, not read from PlayerData.
        PlayerInfoData.GetInstance().InviteID = "5566";

        PlayerInfoData.GetInstance().InvitedID = "7788";

        PlayerInfoData.GetInstance().FirstLaunchTime = FirstLaunchTime;

        PlayerInfoData.GetInstance().PreDailyBonus = PreDailyBonus;

        PlayerInfoData.GetInstance().LastTimeDailyBonus = LastTimeDailyBonus;

        PlayerInfoData.GetInstance().ClameDailyBonus = ClameDailyBonus;

        PlayerInfoData.GetInstance().LastTimeOnline = LastTimeOnline;

        // Newtonsoft serialises the whole PlayerInfoData singleton, so fields set elsewhere on it
        // are included too; the result is only logged here.
        string _json = JsonConvert.SerializeObject(PlayerInfoData.GetInstance());

        Debug.Log("LOG Player Info Data：" + _json);

    }

    /// <summary>
    /// Splits text into records on ',' and each record into fields on '|'. Null or empty text gives
    /// an empty list; "1|2,3" gives [["1","2"],["3"]], so records can have fewer fields than a
    /// caller indexes.
    /// </summary>
    private List<string[]> FixData(string data)
    {
        List<string[]> _Datas = new List<string[]>();

        if (data == null || data == string.Empty)
        {
            return _Datas;
        }

        string[] _Records = data.Split(',');

        string[] _Fields = null;

        if (_Records.Length > 0)
        {
            for (int i = 0; i < _Records.Length; i++)
            {
                _Fields = _Records[i].Split('|');

                _Datas.Add(_Fields);
            }
        }

        return _Datas;
    }

    //取得在線資料
    public void SetPlayerInfoDataFormHttp()
    {
        PlayerData.SaveFirstLaunch();


        PlayerData.SaveFirstLaunchTime(PlayerInfoData.GetInstance().FirstLaunchTime);




        PlayerData.Level = PlayerInfoData.GetInstance().Level;
        PlayerData.SaveLevel();

        PlayerData.LastLevelUnlocked = PlayerInfoData.GetInstance().CatMaxLevel;
        PlayerData.SaveUnlockItemLevel();

        // TryParse sets the target to 0 when the text does not parse, so a malformed amount is
        // saved as 0 coins, fish or VIP points.
        double.TryParse(PlayerInfoData.GetInstance().CoinAmount, out PlayerData.Coins);
        PlayerData.CoinUnit = PlayerInfoData.GetInstance().CoinUnit;
        PlayerData.SaveCoins();
        int.TryParse(PlayerInfoData.GetInstance().FishAmount, out PlayerData.FishBuff);
        PlayerData.SaveFishBuff();

        float.TryParse(PlayerInfoData.GetInstance().VipPoints, out PlayerData._MoneyPay);
        PlayerData.SaveMoneyPay();

        //場景內的貓
        SetSceneCat(PlayerInfoData.GetInstance().CatsInScene1);
        SetSceneCat(PlayerInfoData.GetInstance().CatsInScene2);
        SetSceneCat(PlayerInfoData.GetInstance().CatsInScene3);
      
        SetAccessory(PlayerInfoData.GetInstance().GetAccessoryID);

        SetCatInShop(PlayerInfoData.GetInstance().BuyCatNeedFish);

        SetVipDaily(PlayerInfoData.GetInstance().VipGetState);


        PlayerData._MergeTimes = PlayerInfoData.GetInstance().MergeTimes;
        PlayerData.SaveMergeTimes();

        PlayerData._ClickTimerTimes = PlayerInfoData.GetInstance().ClickTimerTimes;
        PlayerData.SaveClickTimer();

        PlayerData._BuyCatsTimes = PlayerInfoData.GetInstance().BuyCatsTimes;
        PlayerData.SaveBuyCat();

        PlayerData._SeeAdTimes = PlayerInfoData.GetInstance().SeeAdTimes;
        PlayerData.SaveWatchAds();

        PlayerData._UseFeedTimes = PlayerInfoData.GetInstance().UseFeedTimes;
        PlayerData.SaveUseFeed();

        PlayerData._SpinWheelLuckyTimes = PlayerInfoData.GetInstance().SpinWheelLuckyTimes;
        PlayerData.SaveSpinWheelLucky();

        PlayerData._ClickOnCat = PlayerInfoData.GetInstance().ClickOnCat;
        PlayerData.SaveClickOnCat();

        PlayerData._AchivementMergeCat = PlayerInfoData.GetInstance().AchivementMergeCat;
        PlayerData.SaveAchivement();

        PlayerData._LastTimeOnline = PlayerInfoData.GetInstance().LastTimeOnline;
        PlayerData.SaveLastTimeOnline();

        // Achievement and daily quest states share one parser because both texts are "id|state"
        // records.
        SetTask(PlayerInfoData.GetInstance().AchievementFinishState);

        SetTask(PlayerInfoData.GetInstance().FishDailyState);

        // Daily bonus values are applied last, through the same method the game uses to save them.
        SetDailyBonus(PlayerInfoData.GetInstance().ClameDailyBonus, PlayerInfoData.GetInstance().LastTimeDailyBonus,PlayerInfoData.GetInstance().PreDailyBonus);

    }

    /// <summary>
    /// Each "n|claim" record is saved with n parsed as an integer and the claim text passed through
    /// unchanged; "3|true" saves "true" for index 3. A record without a second field makes the
    /// indexing throw.
    /// </summary>
    public void SetVipDaily(string data)
    {
        List<string[]> _DirtyData = FixData(data);

        for (int i = 0; i < _DirtyData.Count; i++)
        {
            int _index;
            int.TryParse(_DirtyData[i][0], out _index);

            PlayerData.SaveVipClaim(_index, _DirtyData[i][1]);
        }
    }

    /// <summary>
    /// Each "id|state" record saves the id as text and the state cast to TaskState; an unparseable
    /// state becomes 0.
    /// </summary>
    public void SetTask(string data)
    {

        List<string[]> _DirtyData = FixData(data);

        for (int i = 0; i < _DirtyData.Count; i++)
        {
            int _state;
            int.TryParse(_DirtyData[i][1], out _state);

            PlayerData.SaveTaskState(_DirtyData[i][0],(TaskState)_state);
        }
    }


    //設定商店物件
    private void SetCatInShop(string data)
    {
        // Records are "level|times|fish", as CatInShop writes them; SaveFishPrice and SetBuyTimes
        // are both keyed by level.
        List<string[]> _DirtyData = FixData(data);

        for (int i = 0; i < _DirtyData.Count; i++)
        {
            int _level;
            int.TryParse(_DirtyData[i][0], out _level);

            int _times;
            int.TryParse(_DirtyData[i][1], out _times);

            int _fish;
            int.TryParse(_DirtyData[i][2], out _fish);


            PlayerData.SaveFishPrice(_level, _fish);

            PlayerData.SetBuyTimes(_level, _times);
        }
    }


    //設定配件
    private void SetAccessory(string data)
    {
        // Records are "id|state|x|y", as GetAccessoryID2 writes them; the id stays text while the
        // other three become integers, 0 if they do not parse.
        List<string[]> _DirtyData =  FixData(data);

        for(int i=0;i< _DirtyData.Count; i++)
        {
            int _state;
            int.TryParse(_DirtyData[i][1], out _state);

            int _x;
            int.TryParse(_DirtyData[i][2], out _x);

            int _y;
            int.TryParse(_DirtyData[i][3], out _y);

            //物品的購買狀態
            PlayerData.SaveItemShopAccessory(_DirtyData[i][0], _state);

            PlayerData.SaveItemShopAccessoryPoi(_DirtyData[i][0], _x, _y);
        }
    }


    //設定場景內的貓貓的等級與座標
    //array = [0:場景編號,1:位置索引值,2:貓貓等級]
    private void SetSceneCat(string data)
    {

        List<string[]> _DirtyData = FixData(data);


        for (int i = 0; i < _DirtyData.Count; i++)
        {
            //場景編號
            int _scene;
            int.TryParse(_DirtyData[i][0], out _scene);

            //位置索引值
            int _location;
            int.TryParse(_DirtyData[i][1], out _location);
            

            //貓貓等級
            int _level;
            int.TryParse(_DirtyData[i][2], out _level);
            

            // Arguments are level, scene, slot, a different order from the
            // LoadLevelItemStatic(scene, slot) call GetCatInScene reads with. Example: "1|3|11"
            // saves a level 11 cat in slot 3 of scene 1.
            PlayerData.SaveItemStatic(_level, _scene, _location);

        }
    }

    //測試環境參數設定
    public void Debug_Param()
    {
        // Fills PlayerInfoData with fixed sample values in the same record formats, so they can be
        // applied through SetPlayerInfoDataFormHttp.
        PlayerInfoData.GetInstance().PlayerID = "9527";

        PlayerInfoData.GetInstance().FishAmount ="3325";

        PlayerInfoData.GetInstance().CoinAmount = "309.182378005622";

        PlayerInfoData.GetInstance().CoinUnit = 3;

        PlayerInfoData.GetInstance().CatMaxLevel = 24;

        PlayerInfoData.GetInstance().Level = 9;

        // Each scene text uses its scene index as the first field of every record, matching
        // GetCatInScene.
        PlayerInfoData.GetInstance().CatsInScene1 = "0|1|1,0|6|3,0|7|2,0|12|6";

        PlayerInfoData.GetInstance().CatsInScene2 = "1|0|15,1|1|11,1|2|15,1|3|11,1|4|13,1|5|11,1|6|14,1|7|11,1|8|13,1|9|11,1|10|11,1|11|11,1|12|11,1|13|12,1|14|12,1|15|11";

        PlayerInfoData.GetInstance().CatsInScene3 = "2|0|23,2|1|22,2|12|23";

        PlayerInfoData.GetInstance().VipPoints = "2700";

        // VIP claims are stored as the text after the pipe, here true or false.
        PlayerInfoData.GetInstance().VipGetState = "1|false,2|false,3|true,4|false";

        PlayerInfoData.GetInstance().FirstLaunchTime = "04/22/2019 09:09:03";

        /*        配件
             [1]購買狀態=0待購買，1=待領取，2=已安裝*/
        PlayerInfoData.GetInstance().GetAccessoryID = "1|1|0|-6,2|2|-1|1,3|2|-4|-1,51|1|0|0";

        PlayerInfoData.GetInstance().FishDailyState = "1001|1,1002|1,1003|1,1004|1,1005|1,1006|1,1049|1";

        PlayerInfoData.GetInstance().AchievementFinishState = "1007|1,1008|1,1009|1,1010|1,1011|1,1012|0,1013|0,1014|0,1015|0,1016|0,1017|0,1018|0,1019|0,1020|0,1021|0,1022|0,1023|0,1024|0,1025|0,1026|0,1027|0,1028|0,1029|0,1030|0,1031|0,1032|0,1033|0,1034|0,1035|1,1036|1,1037|1,1038|1,1039|1,1040|1,1041|1";

        PlayerInfoData.GetInstance().BuyCatNeedFish = "1|2|1,2|4|1,3|1|1,4|1|1,5|1|1,6|1|1,7|1|2,8|1|2,9|1|3,10|1|3,11|1|4,12|1|4,13|1|5,14|1|6,15|1|7,16|1|8,17|1|9,18|1|10,19|1|11,20|1|12,21|1|13,22|1|14,23|1|15";

        PlayerInfoData.GetInstance().MergeTimes = 7;

        PlayerInfoData.GetInstance().ClickTimerTimes = 8;

        PlayerInfoData.GetInstance().BuyCatsTimes = 4;

        PlayerInfoData.GetInstance().SeeAdTimes = 0;

        PlayerInfoData.GetInstance().UseFeedTimes = 0;

        PlayerInfoData.GetInstance().SpinWheelLuckyTimes = 0;

        PlayerInfoData.GetInstance().ClickOnCat = 7;

        PlayerInfoData.GetInstance().AchivementMergeCat = 7;

        PlayerInfoData.GetInstance().InviteID = string.Empty;

        PlayerInfoData.GetInstance().InvitedID = string.Empty;

        PlayerInfoData.GetInstance().PreDailyBonus = 4;

        PlayerInfoData.GetInstance().LastTimeDailyBonus = string.Empty;

        PlayerInfoData.GetInstance().ClameDailyBonus = 3;

        PlayerInfoData.GetInstance().LastTimeOnline = string.Empty;

    }
    #endregion End



}
