using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class EarningTests
{
    // The first-launch panels closed once the day's fish is in: a new game with its one level-1 cat.
    public static readonly string[] Started = new[] { "2" }.Concat(Fresh.Closed).ToArray();

    // The text the player sees on the active object whose path ends so.
    public static string Shown(string path)
    {
        GameObject go = Engine.Objects.Single(g => g.activeInHierarchy && Path(g.transform).EndsWith(path));
        return go.GetComponent<Text>() != null ? go.GetComponent<Text>().text : go.GetComponent<TextMesh>().text;
    }

    public static T Find<T>(string path) where T : Component
    {
        return Engine.Objects.Single(g => Path(g.transform).EndsWith(path)).GetComponent<T>();
    }

    public static bool IsOpen(string path) { return Find<Transform>(path).gameObject.activeInHierarchy; }

    private static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    [Fact]
    public void TheTestButtonsPayAnHourOfIncomeAndVip3ReadingTheCatTable()
    {
        Fresh.Game(Started);
        double before = Coins();
        Program.Play("UIGameManager.AddTestProfit");
        Assert.Equal(before + 5 * 3600, Coins(), 6);
        // 999 cents paid, and StreamingAssets/cat.dat read back.
        Program.Play("UIGameManager.AddCoin2");
        Assert.Equal("VIP3", Shown("UIGameManager/_TextVipGrade"));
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
        Assert.Equal("5/s", Shown("UIGameManager/_TextProfitPerSec"));
        Assert.Equal(ApplicationManager.Instance.AppendDoubleFromUnit(PlayerData.Coins, PlayerData.CoinUnit), Shown("UIGameManager/_TextCoins"));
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
        Assert.Equal(before + 2 * 25, Coins(), 6);
        Assert.Equal("x5", Shown("UIGameManager/_TextCoinMultiple"));
        Program.Play((ConfigData.FishDoubleTime - 2).ToString());
        Assert.Equal(0, PlayerData.BuffTime);
        Assert.Equal("x1", Shown("UIGameManager/_TextCoinMultiple"));
        before = Coins();
        Program.Play("1");
        Assert.Equal(before + 5, Coins(), 6);
        Assert.Empty(Engine.Errors);
    }
}
