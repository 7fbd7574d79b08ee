using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TutorialEnums;

// What the player sees on the board and the HUD, and a saved game to start from.
static class Board
{
    public static string[] Nodes()
    {
        return Fresh.All<NodeComponent>().Select(n => (n.GetPoolId() == PoolEnums.PoolId.BaseItemBox ? "box " : "cat ") + n.GetLevel() + " room " + n.GetScenceIndex() + " slot " + n.GetIndex())
            .OrderBy(s => s).ToArray();
    }

    public static string Hud(string name)
    {
        return UIGameManager.Instance.transform.Find(name).GetComponent<Text>().text;
    }

    public static string Message()
    {
        GameObject text = GameObject.Find("_MessageText");
        return text == null ? null : text.GetComponent<Text>().text;
    }

    public static string At(NodeComponent n)
    {
        return At(n.transform.position);
    }

    public static string At(Vector3 p)
    {
        return p.x.ToString(CultureInfo.InvariantCulture) + "," + p.y.ToString(CultureInfo.InvariantCulture);
    }

    // Drags the first node onto the second.
    public static void Drag(NodeComponent from, NodeComponent to)
    {
        Program.Play("drag", At(from), At(to));
    }

    // A returning player past the tutorial: cats saved as (room, slot, level), the highest level unlocked, money paid (cents).
    public static void Saved(int unlocked, params (int room, int slot, int level)[] cats)
    {
        Saved(unlocked, 0, cats);
    }

    public static void Saved(int unlocked, float paid, params (int room, int slot, int level)[] cats)
    {
        Fresh.Start();
        PlayerData.Load();
        PlayerData._MoneyPay = paid;
        PlayerData.SaveMoneyPay();
        PlayerData.SaveFirstLaunch();
        foreach (TutorialId id in System.Enum.GetValues<TutorialId>()) PlayerData.SaveTutorial(id, true);
        foreach (var c in cats) PlayerData.SaveItemStatic(c.level, c.room, c.slot);
        PlayerData.LastLevelUnlocked = unlocked;
        PlayerData.SaveUnlockItemLevel();
        Scene.Build();
        Program.Play(Fresh.Closed);
    }
}

public class BoardTests
{
    private static int[] Cats()
    {
        return Fresh.All<NodeComponent>().Where(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemGrid).Select(n => n.GetLevel()).OrderBy(l => l).ToArray();
    }

    [Fact]
    public void BuyingACatTakesItsPriceDropsABoxThatATapOpensIntoACatAndRaisesThePrice()
    {
        Fresh.Game(Fresh.Closed);
        double coins = PlayerData.Coins;
        Assert.Equal("110", Board.Hud("_TextPrice"));
        Program.Play("UIGameManager.BuyCat");
        Assert.Equal(coins - 110, PlayerData.Coins, 6);
        Assert.Equal("121", Board.Hud("_TextPrice"));
        NodeComponent box = Fresh.All<NodeComponent>().Single(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        Assert.Equal(1, box.GetLevel());
        Program.Play("tap", Board.At(box), "2");
        Assert.Equal(new[] { "cat 1 room 0 slot 0", "cat 1 room 0 slot " + box.GetIndex() }, Board.Nodes());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABuyJustBeforeQuittingStaysPaidAndTheNextBoxOnTheCatItCameBackAsOpensOnTap()
    {
        Fresh.Game(Fresh.Closed.Append("UIGameManager.BuyCat").ToArray());
        double coins = PlayerData.Coins;
        // With this seed the next box takes a slot after the cat's: by order alone, the tap would pick the cat.
        Engine.Seed(3);
        Fresh.Restart();
        Assert.Equal(coins, PlayerData.Coins, 6);
        Program.Play(Fresh.Closed.Append("UIGameManager.BuyCat").Append("2").ToArray());
        NodeComponent box = Fresh.All<NodeComponent>().Single(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        Assert.Contains(Fresh.All<NodeComponent>(), n => n != box && Board.At(n) == Board.At(box));
        Program.Play("tap", Board.At(box), "2");
        Assert.DoesNotContain(Fresh.All<NodeComponent>(), n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        Assert.True(TutorialManager.Instance.GetCurTutorialState(TutorialId.HowToMerge));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABuyWithoutEnoughCoinsIsRefusedAndTakesNothing()
    {
        Fresh.Game(Fresh.Closed);
        PlayerData.Coins = 100;
        Program.Play("UIGameManager.BuyCat");
        Assert.Equal("Not enough coins!", Board.Message());
        Assert.Equal(100, PlayerData.Coins);
        Assert.Equal(new[] { "cat 1 room 0 slot 0" }, Board.Nodes());
        Assert.Equal("110", Board.Hud("_TextPrice"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BoxesOpenAfterTheirOpenTimeIntoTheirOwnSlotsSoBuysFillEachSlotOnceThenAreRefused()
    {
        Board.Saved(1, (0, 0, 1));
        PlayerData.Coins = 1e6;
        Program.Play(Enumerable.Repeat("UIGameManager.BuyCat", 11).ToArray());
        NodeComponent[] boxes = Fresh.All<NodeComponent>().Where(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox).ToArray();
        Program.Play("tap", Board.At(boxes[0]), "0.5");
        Assert.True(boxes[0].gameObject.activeSelf);
        foreach (NodeComponent box in boxes.Skip(1)) Program.Play("tap", Board.At(box));
        Program.Play("1");
        Assert.Equal(Enumerable.Range(0, 12).Select(i => "cat 1 room 0 slot " + i).OrderBy(s => s), Board.Nodes());
        Assert.All(Enumerable.Range(0, 12), i => Assert.Equal(1, PlayerData.LoadLevelItemStatic(0, i)));
        double coins = PlayerData.Coins;
        Program.Play("UIGameManager.BuyCat");
        Assert.Equal("No free space for another cat!", Board.Message());
        Assert.Equal(coins, PlayerData.Coins);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TappingTheDropTimerCountsDownAndDropsABoxAtZero()
    {
        Fresh.Game(Fresh.Closed);
        Program.Play("UIGameManager.GetReward");
        Assert.Equal("9", Board.Hud("_TextProcessTimeGetReward"));
        Program.Play(Enumerable.Repeat("UIGameManager.GetReward", 9).ToArray());
        Assert.Equal("0", Board.Hud("_TextProcessTimeGetReward"));
        Assert.Single(Board.Nodes());
        Program.Play("UIGameManager.GetReward");
        Assert.Equal(new[] { "box 1" }, Fresh.All<NodeComponent>().Where(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox).Select(n => "box " + n.GetLevel()));
        Program.Play("UIGameManager.GetReward");
        Assert.Equal("9", Board.Hud("_TextProcessTimeGetReward"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFullRoomStopsTheDropTimerAndATapAtZeroIsRefusedWithAnAlert()
    {
        Board.Saved(1, Enumerable.Range(0, 12).Select(i => (0, i, 1)).ToArray());
        Assert.True(UIGameManager.Instance.transform.Find("_TextFull").gameObject.activeSelf);
        Program.Play(Enumerable.Repeat("UIGameManager.GetReward", 10).ToArray());
        Assert.Null(Board.Message());
        Program.Play("UIGameManager.GetReward");
        Assert.Equal("No free space for another cat!", Board.Message());
        Assert.Equal(12, Board.Nodes().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DraggingACatOntoOneOfItsLevelMakesOneCatOfTheNextLevelAndOpensTheUnlockPanel()
    {
        Board.Saved(2, (0, 0, 2), (0, 5, 2));
        NodeComponent[] cats = Fresh.All<NodeComponent>().OrderBy(n => n.GetIndex()).ToArray();
        Board.Drag(cats[1], cats[0]);
        Program.Play("1");
        Assert.Equal(new[] { "cat 3 room 0 slot 0" }, Board.Nodes());
        Assert.Equal(new[] { 3, -1 }, new[] { PlayerData.LoadLevelItemStatic(0, 0), PlayerData.LoadLevelItemStatic(0, 5) });
        Assert.Equal(3, PlayerData.LastLevelUnlocked);
        Assert.NotNull(GameObject.Find("_TransformUnlockHud"));
        Assert.Equal("Biscuit", GameObject.Find("_NameItem").GetComponent<Text>().text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CatsOfDifferentLevelsOrAtTheTopLevelOrBoundForAFullRoomDoNotMerge()
    {
        var cats = new[] { (0, 0, 1), (0, 1, 2), (0, 2, 10), (0, 3, 10), (2, 0, 30), (2, 1, 30) }
            .Concat(Enumerable.Range(0, 12).Select(i => (1, i, 12))).ToArray();
        Board.Saved(30, cats);
        string[] board = Board.Nodes();
        NodeComponent[] room0 = Fresh.All<NodeComponent>().Where(n => n.GetScenceIndex() == 0).OrderBy(n => n.GetIndex()).ToArray();
        Board.Drag(room0[0], room0[1]);
        Board.Drag(room0[2], room0[3]);
        Assert.Equal("No free space for another cat!", Board.Message());
        Program.Play("ScenceManager.Scence3Click");
        NodeComponent[] room2 = Fresh.All<NodeComponent>().Where(n => n.GetScenceIndex() == 2).ToArray();
        Board.Drag(room2[0], room2[1]);
        Assert.Equal("This cat is at the highest level.", Board.Message());
        Program.Play("2");
        Assert.Equal(board, Board.Nodes());
        Assert.Equal(30, PlayerData.LastLevelUnlocked);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AMergeToLevelElevenMovesTheCatToTheSecondRoomWhichTheRoomButtonsShow()
    {
        Board.Saved(10, (0, 0, 10), (0, 1, 10));
        NodeComponent[] cats = Fresh.All<NodeComponent>();
        Board.Drag(cats[0], cats[1]);
        Program.Play("2");
        NodeComponent cat = Fresh.All<NodeComponent>().Single();
        Assert.Equal((11, 1), (cat.GetLevel(), cat.GetScenceIndex()));
        Assert.Equal(11, PlayerData.LoadLevelItemStatic(1, cat.GetIndex()));
        Assert.Equal(-1, PlayerData.LoadLevelItemStatic(0, 0));
        Assert.False(cat.GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(GameObject.Find("_ImageScence1"));
        Program.Play("UnlockManager.DisableHud", "ScenceManager.Scence2Click");
        Assert.True(cat.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, PlayerData.LoadCurrentScence());
        Program.Play("ScenceManager.Scence1Click");
        Assert.False(cat.GetComponent<SpriteRenderer>().enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheCatTimerButtonCutsTheDropTimeSoTheBoxDropsSoonerAndPlaysTheSpread()
    {
        Board.Saved(1);
        Program.Play("0.5", "UIGameManager.CatTimeDownClick", "0.1");
        Assert.Single(Fresh.All<SpreadComponent>(), s => s.transform.parent == SpreadManager.Instance.transform);
        Assert.Equal("7", Board.Hud("_TextProcessTimeGetReward"));
        Assert.DoesNotContain(Fresh.All<NodeComponent>(), n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        Program.Play("6.5");
        Assert.Contains(Fresh.All<NodeComponent>(), n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AVipBoardMergesTwoIdleCatsOfOneLevelByItself()
    {
        Board.Saved(1, 99f, (0, 0, 1), (0, 1, 1), (0, 2, 3));
        Program.Play("20");
        Assert.Equal(new[] { 1, 1, 3 }, Cats());
        Program.Play("16");
        Assert.Equal(new[] { 2, 3 }, Cats());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TappingACatGivesItMoodUpToTheMaximum()
    {
        Board.Saved(1, (0, 0, 1));
        Program.Play("10");
        int mood = PlayerData.LoadItemMood(0, 0);
        Assert.InRange(mood, 90, 95);
        NodeComponent cat = Fresh.All<NodeComponent>().Single(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemGrid);
        Program.Play("tap", Board.At(cat));
        Assert.Equal(mood + 5, PlayerData.LoadItemMood(0, 0));
        Assert.Equal(1, PlayerData._ClickOnCat);
        Program.Play("tap", Board.At(cat));
        Assert.Equal(100, PlayerData.LoadItemMood(0, 0));
        Assert.Empty(Engine.Errors);
    }
}
