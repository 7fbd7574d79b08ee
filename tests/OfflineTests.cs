using System.Globalization;
using UnityEngine;
using Xunit;
using static Fresh;

public class OfflineTests
{
    // The game of a started player is quit, the player stays away for hours, and the game starts again.
    private static void Away(double hours, System.Action saved = null)
    {
        Fresh.Game(Started);
        saved?.Invoke();
        PlayerData._LastTimeOnline = Helper.GetUtcTime().AddHours(-hours).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        PlayerData.SaveLastTimeOnline();
        Restart("0.5");
    }

    [Fact]
    public void TimeAwayShowsItsRevenueAndClosingThePanelPaysIt()
    {
        Away(1);
        // One hour of 5 coins a second, halved by Offline_Time_Consume.
        Assert.True(IsOpen("UIOfflineManager/_TransformBonusHud"));
        Assert.Equal("9K", Shown("_TextRevenue"));
        double before = Coins();
        Program.Play("OfflineManager.DisableHud");
        Assert.Equal(before + 9000, Coins(), 30d); // the real seconds the test runs are away too
        Assert.False(IsOpen("UIOfflineManager/_TransformBonusHud"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TimeAwayIsPaidForAtMostMaxOfflineTime()
    {
        Away(10);
        Assert.Equal("GET 2.00 HOUR OFFLINE EARNINGS", Shown("_TextOfflineTime"));
        Assert.Equal("18K", Shown("_TextRevenue"));

        // A placed accessory of one offline hour (Cozy Basket) adds an hour to the cap.
        Away(10, () => { PlayerData.SaveItemShopAccessory("3", 2); PlayerData.SaveItemShopAccessoryPoi("3", 0, 0); });
        Assert.Equal("GET 3.00 HOUR OFFLINE EARNINGS", Shown("_TextOfflineTime"));
        Assert.Equal("27K", Shown("_TextRevenue"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AVideoDoublesTheRevenue()
    {
        Away(1);
        double before = Coins();
        Program.Play("UIOfflineManager.WatchAdsForX2", "0.5");
        Assert.Equal(before + 18000, Coins(), 30d);
        Assert.False(IsOpen("UIOfflineManager/_TransformBonusHud"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFishTriplesTheRevenueAndWithoutFishNothingIsPaid()
    {
        Away(1);
        int fish = PlayerData.FishBuff;
        PlayerData.FishBuff = 0;
        double before = Coins();
        Program.Play("UIOfflineManager.WatchAdsFor3");
        Assert.Equal(before, Coins(), 30d);
        Assert.True(IsOpen("UIOfflineManager/_TransformBonusHud"));
        PlayerData.FishBuff = fish;
        Program.Play("UIOfflineManager.WatchAdsFor3");
        Assert.Equal(before + 27000, Coins(), 30d);
        Assert.Equal(fish - 1, PlayerData.FishBuff);
        Assert.Empty(Engine.Errors);
    }
}
