/*
 * Checks income: the test buttons, each second's earnings and the fish multiplier. Each test
 * starts from Started, a new game with its one level-1 cat earning 5 coins a second. Results are
 * read as whole coins through Fresh.Coins and on the HUD texts, and every test ends by checking
 * that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class EarningTests
{
    [Fact]
    public void TheTestButtonsPayAnHourOfIncomeAndVip3ReadingTheCatTable()
    {
        Fresh.Game(Started);
        double before = Coins();
        Program.Play("UIGameManager.AddTestProfit");
        // The button adds 18000 coins, an hour at 5 a second.
        Assert.Equal(before + 5 * 3600, Coins(), 6);
        // 999 cents paid, and StreamingAssets/cat.dat read back.
        Program.Play("UIGameManager.AddCoin2");
        Assert.Equal("VIP3", Hud("_TextVipGrade"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CoinsGrowByTheBoardsIncomeEachSecond()
    {
        Fresh.Game(Started);
        double before = Coins();
        Program.Play("3");
        // A level-1 cat earns its price 100 / IncomeRadio 20 a second.
        Assert.Equal(before + 15, Coins(), 6);
        Assert.Equal("5/s", Hud("_TextProfitPerSec"));
        // The HUD shows the coins through ApplicationManager's formatter, using the stored
        // mantissa and unit.
        Assert.Equal(ApplicationManager.Instance.AppendDoubleFromUnit(PlayerData.Coins, PlayerData.CoinUnit), Hud("_TextCoins"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFedFishGivesFiveTimesTheIncomeUntilItsTimeRunsOut()
    {
        Fresh.Game(Started);
        Program.Play("UIFishManager.UseFishAddMood");
        double before = Coins();
        Program.Play("2");
        // Counted down from the fed time, not overwritten by the tick's old zero.
        Assert.Equal(ConfigData.FishDoubleTime - 2, PlayerData.BuffTime);
        // Five times 5 is 25 a second, so two seconds add 50.
        Assert.Equal(before + 2 * 25, Coins(), 6);
        Assert.Equal("x5", Hud("_TextCoinMultiple"));
        // Plays out the rest of the fed time; after it the multiplier is back to x1 and one second
        // adds 5.
        Program.Play((ConfigData.FishDoubleTime - 2).ToString());
        Assert.Equal(0, PlayerData.BuffTime);
        Assert.Equal("x1", Hud("_TextCoinMultiple"));
        before = Coins();
        Program.Play("1");
        Assert.Equal(before + 5, Coins(), 6);
        Assert.Empty(Engine.Errors);
    }
}
