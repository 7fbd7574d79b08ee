/*
 * Covers the bonus features: the daily bonus across restarts, the lucky wheel, the bonus box,
 * trading fish for income, the lucky cat and the gift bargain. Tests that use Started begin with
 * two seconds played and the first-launch panels closed. Results are checked in PlayerData, on
 * shown texts and panels, and, for ads, by counting Android calls in the captured console log.
 * Every test ends by checking that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

public class BonusTests
{
    [Fact]
    public void ANewDayOpensTheDailyBonusOnceAndItPaysTheDaysFishAndAVideosFish()
    {
        // The first-launch panels are left open here, so the daily bonus can be seen open after
        // three seconds.
        Fresh.Game("3");
        Assert.True(IsOpen("DailyBonusManager/_TransformDailyBonus"));
        Assert.Equal(1, PlayerData._ClameDailyBonus);
        Assert.Equal(GameConfig.Initial_Fish + 1, PlayerData.FishBuff);

        // A restart on the same day does not reopen the panel or count a second claim.
        Restart("3");
        Assert.False(IsOpen("DailyBonusManager/_TransformDailyBonus"));
        Assert.Equal(1, PlayerData._ClameDailyBonus);

        // Storing yesterday's day of the month as the last bonus day makes the next start a new
        // day.
        PlayerData.SavePreDailyBonus(Helper.GetTime().AddDays(-1).Day);
        Restart("3");
        Assert.True(IsOpen("DailyBonusManager/_TransformDailyBonus"));
        Assert.Equal(2, PlayerData._ClameDailyBonus);
        Assert.Equal(GameConfig.Initial_Fish + 2, PlayerData.FishBuff);
        // A video on the panel (the first tap asks for one) gives two more, kept even by a quit before its fish effect has played.
        Program.Play("DailyBonusManager.LoadAd", "1", "DailyBonusManager.LoadAd", "0.5");
        Restart("1");
        Assert.Equal(GameConfig.Initial_Fish + 4, PlayerData.FishBuff);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASpinPaysAndUsesATurnAndNoTurnsLeftMeansNoSpin()
    {
        Fresh.Game(Started);
        Program.Play("UIGameManager.OpenWheelLucky");
        Assert.Equal("5/5", Shown("_TextTurns"));
        double before = Coins();
        Program.Play("WheelLuckyManager.Spin", "3.5");
        // At least the smallest segment, a minute of income.
        Assert.InRange(Coins() - before, 300, 1800 * 5 + 20);
        Assert.Equal("4/5", Shown("_TextTurns"));
        for (int i = 0; i < 4; i++) Program.Play("WheelLuckyManager.Spin", "3.5");
        Assert.Equal("0/5", Shown("_TextTurns"));
        before = Coins();
        Program.Play("WheelLuckyManager.Spin", "3.5");
        // With no turns left, only the 3.5 seconds of income (17.5 coins) comes in.
        Assert.InRange(Coins() - before, 0, 20);
        Assert.Equal(5, PlayerData._LastNumberTurnSpin);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheBonusIconOpensTheWheelAgainOnceItIsClosed()
    {
        Fresh.Game(Started);
        PlayerData.LastLevelUnlocked = 6;
        // After one second, a tap at 0,0 opens the wheel.
        Program.Play("1", "tap", "0,0");
        Assert.True(IsOpen("WheelLuckyManager/_TransformWheelLucky"));
        Program.Play("WheelLuckyManager.DisableHud", "tap", "0,0");
        Assert.True(IsOpen("WheelLuckyManager/_TransformWheelLucky"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheBonusBoxOnAFullBoardIsRefusedWithAnAlertAndNoVideo()
    {
        Fresh.Saved(1, Enumerable.Range(0, 12).Select(i => (0, i, 1)).ToArray());
        // Marks a reward video as loaded, so the refusal below does not come from a missing video.
        UnityCallAndroid.instance.UnityRewardVideoIsLoad();
        Program.Play("0.1", "BonusManager.EnableBonusManager");
        Assert.Equal("Bonus_RandomBox", Find<SpriteRenderer>("_TransformBonusHud/_IconReward").sprite.name);
        string log = Logged(() => Program.Play("UIBonusManager.WatchAdsForReward", "1"));
        Assert.Equal("No free space for another cat!", Message());
        // Fresh.Calls counts ".RewardVideoShow(" in the log; zero means no video was asked for.
        Assert.Equal(0, Calls(log, "RewardVideoShow"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FishBuyHoursOfIncomeAndTooFewFishBuyNothing()
    {
        Fresh.Game(Started);
        PlayerData.FishBuff = 2;
        double before = Coins();
        // The first trade: 3 fish for an hour of 5 coins a second.
        Program.Play("UIGameManager.OpenFishConsume", "LuckyCatComponent[0].GetProfit");
        // Two fish are fewer than the three the trade needs, so nothing changes.
        Assert.Equal(2, PlayerData.FishBuff);
        Assert.Equal(before, Coins(), 6);
        PlayerData.FishBuff = 5;
        Program.Play("LuckyCatComponent[0].GetProfit", "2");
        Assert.Equal(2, PlayerData.FishBuff);
        // Five fish minus three leaves two, and an hour at 5 a second is 18000; the 15 above that
        // covers the income of the two seconds played.
        Assert.InRange(Coins() - before, 18000, 18000 + 15);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ReachingLevelNineShowsTheLuckyCatOnceAndItsButton()
    {
        Fresh.Game(Started);
        PlayerData.LastLevelUnlocked = 9;
        Program.Play("UnlockManager.DisableHud", "1");
        Assert.True(IsOpen("LuckyCatManager/_TransLuckyCat"));
        Program.Play("2");
        // Two seconds later the panel has closed by itself and its button is shown.
        Assert.False(IsOpen("LuckyCatManager/_TransLuckyCat"));
        Assert.True(IsOpen("_BtnLuckyCat"));
        Program.Play("UnlockManager.DisableHud", "1");
        // Closing the unlock panel again does not reopen the lucky cat.
        Assert.False(IsOpen("LuckyCatManager/_TransLuckyCat"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheGiftsBargainIsPaidOnlyByAPurchaseMessage()
    {
        Fresh.Game("3", "DailyBonusManager.DisableHud");
        // The first close of the day's bonus shows the gift.
        Assert.True(IsOpen("LuckyGiftManager/_TransLuckyGift"));
        int fish = PlayerData.FishBuff;
        Program.Play("LuckyGiftManager.BtnLoadBargain", "2", "LuckyGiftManager.DiableHub", "VipManager.DisableHud");
        // The bargain button with two seconds played pays no fish.
        Assert.Equal(fish, PlayerData.FishBuff);
        Assert.False(IsOpen("LuckyGiftManager/_TransLuckyGift"));
        Program.Play("UIGameManager.OpenLuckyGift");
        Assert.True(IsOpen("LuckyGiftManager/_TransLuckyGift"));
        UnityCallAndroid.instance.PurSucccessMessage("mergecat.bargain");
        Program.Play("1.5");
        // The purchase message with the product ID, followed by 1.5 seconds, adds 30 fish to the
        // HUD count and gives VIP grade 1.
        Assert.Equal((fish + 30).ToString(), Hud("_TextFishNumber"));
        Assert.Equal(1, VipManager.Instance.LoadCurrentVipGrade());
        Assert.Empty(Engine.Errors);
    }
}
