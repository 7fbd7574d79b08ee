/*
 * Checks a new game's first board and HUD, and how a reload restores them. It also checks the
 * order of steps in UIGameManager.ExecuteLoading, using console output captured by Logged.
 */
using System;
using UnityEngine;
using Xunit;
using static Fresh;

public class StartTests
{
    [Fact]
    public void NewGameShowsTheFirstCatCoinsAndFishAndAReloadBringsThemBack()
    {
        // A new game, after 3 seconds, shows one level-1 cat in slot 0 of room 0.
        Fresh.Game("3");
        Assert.Equal(new[] { "cat 1 room 0 slot 0" }, Nodes());
        // The HUD coin text is the coin value formatted with its unit.
        Assert.Equal(ApplicationManager.Instance.AppendDoubleFromUnit(PlayerData.Coins, PlayerData.CoinUnit), Hud("_TextCoins"));
        Program.Play(Closed);
        // The day's login fish is in, and the HUD shows it.
        Assert.Equal("11", Hud("_TextFishNumber"));
        double coins = Coins();
        Engine.Pause(true);
        Restart("1");
        Assert.Equal(new[] { "cat 1 room 0 slot 0" }, Nodes());
        // After the reload the coins are at least the amount saved and at most 5 more.
        Assert.InRange(Coins(), coins, coins + 5);
        Assert.Equal("11", Hud("_TextFishNumber"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LoadingASceneRunsOnStartBehindTheLoadingScreenThenLoadsItThenRunsOnEnd()
    {
        Fresh.Game(Closed);
        // onStart runs while the loading screen is open, then the scene loads, then onEnd runs.
        string log = Logged(() => UIGameManager.Instance.ExecuteLoading("Game", () => Console.WriteLine("start " + IsOpen("_TransformLoadingHud")), () => Console.WriteLine("end")));
        // Carriage returns are removed, so the check holds for either kind of line ending.
        Assert.Equal("start True\nLoadScene: Game\nend\n", log.Replace("\r", ""));
        Assert.False(IsOpen("_TransformLoadingHud"));
        Assert.Empty(Engine.Errors);
    }
}
