/*
 * Checks quests: progress counted from play, claiming a reward once, the fish and accessory
 * rewards, and the daily reset. Quests are reached as NodeTaskItem nodes in the open task list,
 * and ActionReceive claims one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests
{
    /// <summary>
    /// First throws when no shown quest has the id.
    /// </summary>
    static NodeTaskItem Quest(string id) => Fresh.All<NodeTaskItem>().First(n => n.GetId() == id);

    [Fact]
    public void BuyingCatsCompletesTheQuestWhichPaysItsCoinsOnce()
    {
        Fresh.Game(Fresh.Closed);
        // With 9 earlier buys, the one below makes the 10 of 10 that D3 needs.
        PlayerData._BuyCatsTimes = 9;
        Program.Play("UIGameManager.OpenShop", "UIItemView[0].TouchDown", "ShopManager.DisableHud", "UIGameManager.OpenTaskList");
        NodeTaskItem quest = Quest("D3");
        Assert.Equal("10/10", Fresh.Text(quest, "_TaskProgress"));
        Assert.Equal("Claim", Fresh.Text(quest, "_TextTaskState"));
        Assert.Equal("x300", Fresh.Text(quest, "_NumberReward"));
        double coins = Fresh.Coins();
        quest.ActionReceive();
        Program.Play("1");
        // The 300-coin reward is paid, and the range allows up to 10 coins of income during the
        // second waited.
        Assert.InRange(Fresh.Coins() - coins, 300, 310);
        Assert.Equal(ApplicationManager.Instance.AppendDoubleFromUnit(PlayerData.Coins, PlayerData.CoinUnit), Fresh.Hud("_TextCoins"));
        Assert.Equal(TaskRewardTypeEnums.TaskState.Claimed, PlayerData.LoadTaskState("D3"));
        // The claimed quest leaves the list.
        Assert.DoesNotContain(quest, Fresh.All<NodeTaskItem>());
        coins = Fresh.Coins();
        // Claiming again through the kept reference pays nothing beyond income.
        quest.ActionReceive();
        Program.Play("1");
        Assert.InRange(Fresh.Coins() - coins, 0, 10);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FishAndAccessoryRewardsAreGrantedAndUnfinishedQuestsPayNothing()
    {
        Fresh.Game(Fresh.Closed.Append("2").ToArray());
        // 10 clicks complete D2, and level 5 is set for the A quests.
        PlayerData._ClickTimerTimes = 10;
        PlayerData.LastLevelUnlocked = 5;
        int fish = PlayerData.FishBuff;
        // With false, the tab that lists the A quests is shown.
        Program.Play("UIGameManager.OpenTaskList", "TaskManager.BtnChangeTab:false");
        // A2 is unfinished, so claiming it gives no fish and its state stays UnComplete.
        Quest("A2").ActionReceive();
        Assert.Equal(fish, PlayerData.FishBuff);
        Assert.Equal(TaskRewardTypeEnums.TaskState.UnComplete, PlayerData.LoadTaskState("A2"));
        Program.Play("UIGameManager.OpenTaskList", "TaskManager.BtnChangeTab:false");
        // A1's reward is one count of accessory 3.
        Quest("A1").ActionReceive();
        Assert.Equal(1, PlayerData.LoadItemShopAccessory("3"));
        // Its effect shows for its two seconds.
        Assert.Single(Fresh.All<FxAccessory>());
        Program.Play("2.1");
        Assert.Empty(Fresh.All<FxAccessory>());
        Program.Play("TaskManager.BtnChangeTab:true");
        // D2 pays 2 fish.
        Quest("D2").ActionReceive();
        Assert.Equal(fish + 2, PlayerData.FishBuff);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ADayLaterTheDailyQuestsStartOver()
    {
        Fresh.Game(Fresh.Closed);
        PlayerData._ClickTimerTimes = 10;
        Program.Play("UIGameManager.OpenTaskList");
        Quest("D2").ActionReceive();
        // The default time string makes the last daily reset long past, so the resume below starts
        // the day over.
        PlayerData._LastTimeDailyTask = Helper.GetDefaultUTCTimeString();
        PlayerData.SaveLastTimeTask();
        Program.Play("pause", "resume", "UIGameManager.OpenTaskList");
        Assert.Equal(TaskRewardTypeEnums.TaskState.UnComplete, PlayerData.LoadTaskState("D2"));
        Assert.Equal("0/10", Fresh.Text(Quest("D2"), "_TaskProgress"));
        // The reset also sets the click counter back to zero.
        Assert.Equal(0, PlayerData._ClickTimerTimes);
        Assert.Empty(Engine.Errors);
    }
}
