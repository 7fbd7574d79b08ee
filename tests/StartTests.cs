using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameShowsTheFirstCatAndGrowingCoinsAndAReloadBringsTheBoardBack()
    {
        Fresh.Game("3");
        Assert.Equal(new[] { "cat 1 room 0 slot 0" }, Board.Nodes());
        double coins = PlayerData.Coins;
        Assert.Equal(ApplicationManager.Instance.AppendDoubleFromUnit(coins, PlayerData.CoinUnit), Board.Hud("_TextCoins"));
        Engine.Run(2);
        Assert.True(PlayerData.Coins > coins);
        Assert.Equal(ApplicationManager.Instance.AppendDoubleFromUnit(PlayerData.Coins, PlayerData.CoinUnit), Board.Hud("_TextCoins"));

        Program.Play("DailyBonusManager.DisableHud", "LuckyGiftManager.DiableHub", "VipManager.DisableHud", "UIGameManager.BuyCat", "2", "tap", "-1.7,-0.9", "2");
        string[] board = Board.Nodes();
        Assert.Equal(2, board.Length);
        // The day's login fish is in, and the HUD shows it.
        Assert.Equal("11", Board.Hud("_TextFishNumber"));
        Engine.Pause(true);
        Fresh.Restart("1");
        Assert.Equal(board, Board.Nodes());
        Assert.Equal("11", Board.Hud("_TextFishNumber"));
        Assert.Empty(Engine.Errors);
    }
}
