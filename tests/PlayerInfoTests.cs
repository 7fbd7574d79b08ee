/*
 * Checks the export of the player's record into PlayerInfoData and its import back through the
 * PlayerInfo actions. It also checks the daily resets of quests, VIP claims and free fish. The
 * export is taken with GetPlayerInfo, and SetPlayerInfoDataFormHttp loads the record, which a
 * restart then shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerInfoTests
{
    [Fact]
    public void TheExportCarriesTheBoardWhatWasPlayedAndTheSavedLoginDay()
    {
        // Buys a cat, taps its box, drags one cat onto the other, then exports.
        Fresh.Game(Fresh.Closed.Concat(new[] { "UIGameManager.BuyCat", "3", "tap", "-1.7,-0.9", "3", "drag", "-1.7,-0.9", "1.3,1.4", "2", "PlayerInfo.GetPlayerInfo" }).ToArray());
        PlayerInfoData data = PlayerInfoData.GetInstance();
        // The board is written as "|"-separated values, here 0|0|2 after the merge.
        Assert.Equal("0|0|2", data.CatsInScene1);
        // One buy, one merge, and a highest level of 2.
        Assert.Equal((1, 1, 2), (data.BuyCatsTimes, data.MergeTimes, data.CatMaxLevel));
        Assert.Equal(PlayerData.FishBuff.ToString(), data.FishAmount);
        // PreDailyBonus holds the day of the month of the saved login.
        Assert.Equal(Helper.GetTime().Day, data.PreDailyBonus);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheImportRestoresItsRecordAndTheResetsStartTheDaysQuestsAndFreeFishOver()
    {
        Fresh.Game(Fresh.Started);
        double coins = Fresh.Coins();
        // Exports, buys a cat, then imports the export, so after the restart the buy is undone and
        // both coins and the buy count are as before.
        Program.Play("PlayerInfo.GetPlayerInfo", "UIGameManager.BuyCat", "PlayerInfo.SetPlayerInfoDataFormHttp");
        Fresh.Restart();
        Assert.Equal((coins, 0), (Fresh.Coins(), PlayerData._BuyCatsTimes));

        // The test record, whose last-online time is empty.
        Program.Play("PlayerInfo.Debug_Param", "PlayerInfo.SetPlayerInfoDataFormHttp", "PlayerInfo.OfflineEarning");
        Assert.Empty(Engine.Errors);
        Fresh.Restart(Fresh.Closed);
        // The record brings 3325 fish, level 24 and VIP grade 3.
        Assert.Equal((3325, 24, 3), (PlayerData.FishBuff, PlayerData.LastLevelUnlocked, VipManager.Instance.LoadCurrentVipGrade()));
        // Subset allows further nodes on the board besides these.
        Assert.Subset(Fresh.Nodes().ToHashSet(), new[] { "cat 1 room 0 slot 1", "cat 3 room 0 slot 6", "cat 2 room 0 slot 7", "cat 6 room 0 slot 12", "cat 23 room 2 slot 12" }.ToHashSet());

        PlayerData._ClickTimerTimes = 10;
        Program.Play("UIGameManager.OpenTaskList");
        Fresh.All<NodeTaskItem>().First(n => n.GetId() == "D2").ActionReceive();
        PlayerData._FreeFishTimes = 10;
        // With false, the quest reset leaves the VIP claim set; ResetFreeFish sets the free-fish
        // count back to 0.
        Program.Play("PlayerInfo.ResetDailyTask:false", "PlayerInfo.ResetFreeFish");
        Assert.Equal(TaskRewardTypeEnums.TaskState.UnComplete, PlayerData.LoadTaskState("D2"));
        Assert.Equal("true", PlayerData.LoadVipClaim(3));
        Assert.Equal(0, PlayerData._FreeFishTimes);
        // With true, the VIP claim is cleared as well.
        Program.Play("PlayerInfo.ResetDailyTask:true");
        Assert.Equal("false", PlayerData.LoadVipClaim(3));
        Assert.Empty(Engine.Errors);
    }
}
