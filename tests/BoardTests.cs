/*
 * Drives the board through Program.Play: buying cats, opening boxes, the drop timer, merges, rooms
 * and cat mood. Tests start from Fresh.Game for a new game or from Fresh.Saved with cats given as
 * (room, slot, level) and the tutorials marked done. The board is then read through Fresh.Nodes,
 * which returns sorted "cat/box level room slot" strings, or through PlayerData's saved levels. A
 * bare number step lets that many seconds pass, and every test ends by checking that the engine
 * logged no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TutorialEnums;

public class BoardTests
{
    /// <summary>
    /// Levels of the active cats only (boxes excluded), sorted ascending, so a merge shows as two
    /// equal entries becoming one higher.
    /// </summary>
    private static int[] Cats()
    {
        return Fresh.All<NodeComponent>().Where(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemGrid).Select(n => n.GetLevel()).OrderBy(l => l).ToArray();
    }

    [Fact]
    public void BuyingACatTakesItsPriceDropsABoxThatATapOpensIntoACatAndRaisesThePrice()
    {
        Fresh.Game(Fresh.Closed);
        double coins = PlayerData.Coins;
        Assert.Equal("110", Fresh.Hud("_TextPrice"));
        Program.Play("UIGameManager.BuyCat");
        Assert.Equal(coins - 110, PlayerData.Coins, 6);
        // The price rises by 10% per buy: 110 becomes 121.
        Assert.Equal("121", Fresh.Hud("_TextPrice"));
        NodeComponent box = Fresh.All<NodeComponent>().Single(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        Assert.Equal(1, box.GetLevel());
        // Tapping the box and waiting two seconds opens it into a level-1 cat in the box's own
        // slot, next to the starting cat in slot 0.
        Program.Play("tap", Fresh.At(box), "2");
        Assert.Equal(new[] { "cat 1 room 0 slot 0", "cat 1 room 0 slot " + box.GetIndex() }, Fresh.Nodes());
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
        // The coins read after the buy survive the quit and restart unchanged.
        Assert.Equal(coins, PlayerData.Coins, 6);
        Program.Play(Fresh.Closed.Append("UIGameManager.BuyCat").Append("2").ToArray());
        NodeComponent box = Fresh.All<NodeComponent>().Single(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        // The new box sits on the position of another node, the cat, so the tap below must pick
        // the box.
        Assert.Contains(Fresh.All<NodeComponent>(), n => n != box && Fresh.At(n) == Fresh.At(box));
        Program.Play("tap", Fresh.At(box), "2");
        Assert.DoesNotContain(Fresh.All<NodeComponent>(), n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        // Opening this box leaves the HowToMerge tutorial state reading true.
        Assert.True(TutorialManager.Instance.GetCurTutorialState(TutorialId.HowToMerge));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABuyWithoutEnoughCoinsIsRefusedAndTakesNothing()
    {
        Fresh.Game(Fresh.Closed);
        // In a new game 100 coins is below the shown price of 110.
        PlayerData.Coins = 100;
        Program.Play("UIGameManager.BuyCat");
        Assert.Equal("Not enough coins!", Fresh.Message());
        Assert.Equal(100, PlayerData.Coins);
        Assert.Equal(new[] { "cat 1 room 0 slot 0" }, Fresh.Nodes());
        Assert.Equal("110", Fresh.Hud("_TextPrice"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BoxesOpenAfterTheirOpenTimeIntoTheirOwnSlotsSoBuysFillEachSlotOnceThenAreRefused()
    {
        Fresh.Saved(1, (0, 0, 1));
        PlayerData.Coins = 1e6;
        // Eleven buys add eleven boxes to the one cat in slot 0, filling slots 0 to 11.
        Program.Play(Enumerable.Repeat("UIGameManager.BuyCat", 11).ToArray());
        NodeComponent[] boxes = Fresh.All<NodeComponent>().Where(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox).ToArray();
        Program.Play("tap", Fresh.At(boxes[0]), "0.5");
        // After 0.5 seconds the tapped box is still active, so its open time has not passed yet.
        Assert.True(boxes[0].gameObject.activeSelf);
        foreach (NodeComponent box in boxes.Skip(1)) Program.Play("tap", Fresh.At(box));
        Program.Play("1");
        // The expected strings are sorted the same way Fresh.Nodes sorts them, as text, so "slot
        // 10" comes before "slot 2".
        Assert.Equal(Enumerable.Range(0, 12).Select(i => "cat 1 room 0 slot " + i).OrderBy(s => s), Fresh.Nodes());
        Assert.All(Enumerable.Range(0, 12), i => Assert.Equal(1, PlayerData.LoadLevelItemStatic(0, i)));
        double coins = PlayerData.Coins;
        // A thirteenth buy finds every slot taken and takes no coins.
        Program.Play("UIGameManager.BuyCat");
        Assert.Equal("No free space for another cat!", Fresh.Message());
        Assert.Equal(coins, PlayerData.Coins);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TappingTheDropTimerCountsDownAndDropsABoxAtZero()
    {
        Fresh.Game(Fresh.Closed);
        Program.Play("UIGameManager.GetReward");
        // Each tap counts the timer down by one from 10, so one tap shows 9 and nine more show 0.
        Assert.Equal("9", Fresh.Hud("_TextProcessTimeGetReward"));
        Program.Play(Enumerable.Repeat("UIGameManager.GetReward", 9).ToArray());
        Assert.Equal("0", Fresh.Hud("_TextProcessTimeGetReward"));
        // At 0 nothing has dropped yet; the next tap drops the level-1 box.
        Assert.Single(Fresh.Nodes());
        Program.Play("UIGameManager.GetReward");
        Assert.Equal(new[] { "box 1" }, Fresh.All<NodeComponent>().Where(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox).Select(n => "box " + n.GetLevel()));
        Program.Play("UIGameManager.GetReward");
        // The tap after the drop shows 9 again, so the count has restarted.
        Assert.Equal("9", Fresh.Hud("_TextProcessTimeGetReward"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFullRoomStopsTheDropTimerAndATapAtZeroIsRefusedWithAnAlert()
    {
        Fresh.Saved(1, Enumerable.Range(0, 12).Select(i => (0, i, 1)).ToArray());
        // Twelve cats fill room 0, and the full notice is shown on load.
        Assert.True(UIGameManager.Instance.transform.Find("_TextFull").gameObject.activeSelf);
        Program.Play(Enumerable.Repeat("UIGameManager.GetReward", 10).ToArray());
        // The ten taps that count the timer down give no alert; only the tap at zero is refused.
        Assert.Null(Fresh.Message());
        Program.Play("UIGameManager.GetReward");
        Assert.Equal("No free space for another cat!", Fresh.Message());
        Assert.Equal(12, Fresh.Nodes().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DraggingACatOntoOneOfItsLevelMakesOneCatOfTheNextLevelAndOpensTheUnlockPanel()
    {
        Fresh.Saved(2, (0, 0, 2), (0, 5, 2));
        // Ordered by slot, so cats[1] is the cat in slot 5 and is dragged onto slot 0.
        NodeComponent[] cats = Fresh.All<NodeComponent>().OrderBy(n => n.GetIndex()).ToArray();
        Fresh.Drag(cats[1], cats[0]);
        Program.Play("1");
        Assert.Equal(new[] { "cat 3 room 0 slot 0" }, Fresh.Nodes());
        // The target slot holds the level-3 cat, and the emptied slot is saved as −1.
        Assert.Equal(new[] { 3, -1 }, new[] { PlayerData.LoadLevelItemStatic(0, 0), PlayerData.LoadLevelItemStatic(0, 5) });
        // The merge raises the highest unlocked level from 2 to 3 and opens the unlock panel.
        Assert.Equal(3, PlayerData.LastLevelUnlocked);
        Assert.NotNull(GameObject.Find("_TransformUnlockHud"));
        Assert.Equal("Biscuit", GameObject.Find("_NameItem").GetComponent<Text>().text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CatsOfDifferentLevelsOrAtTheTopLevelOrBoundForAFullRoomDoNotMerge()
    {
        // Room 0 holds a level 1 and a level 2 and two level 10s, room 1 is filled with twelve
        // level-12 cats, and room 2 holds two level-30 cats.
        var cats = new[] { (0, 0, 1), (0, 1, 2), (0, 2, 10), (0, 3, 10), (2, 0, 30), (2, 1, 30) }
            .Concat(Enumerable.Range(0, 12).Select(i => (1, i, 12))).ToArray();
        Fresh.Saved(30, cats);
        string[] board = Fresh.Nodes();
        NodeComponent[] room0 = Fresh.All<NodeComponent>().Where(n => n.GetScenceIndex() == 0).OrderBy(n => n.GetIndex()).ToArray();
        Fresh.Drag(room0[0], room0[1]);
        Fresh.Drag(room0[2], room0[3]);
        // Two level-10 cats would make an 11, which goes to room 1, and room 1 is full.
        Assert.Equal("No free space for another cat!", Fresh.Message());
        // Scence3Click shows room index 2; the ScenceNClick buttons map to room N−1, as the next
        // test also shows.
        Program.Play("ScenceManager.Scence3Click");
        NodeComponent[] room2 = Fresh.All<NodeComponent>().Where(n => n.GetScenceIndex() == 2).ToArray();
        Fresh.Drag(room2[0], room2[1]);
        Assert.Equal("This cat is at the highest level.", Fresh.Message());
        Program.Play("2");
        // Two seconds later the board matches its starting strings, so none of the three drags
        // merged.
        Assert.Equal(board, Fresh.Nodes());
        Assert.Equal(30, PlayerData.LastLevelUnlocked);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AMergeToLevelElevenMovesTheCatToTheSecondRoomWhichTheRoomButtonsShow()
    {
        Fresh.Saved(10, (0, 0, 10), (0, 1, 10));
        NodeComponent[] cats = Fresh.All<NodeComponent>();
        Fresh.Drag(cats[0], cats[1]);
        Program.Play("2");
        NodeComponent cat = Fresh.All<NodeComponent>().Single();
        // The level-11 cat lands in room 1, which is not the room on show, so its sprite stays
        // hidden until Scence2Click.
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
        Fresh.Saved(1);
        // Half a second, the button, then 0.1 seconds: one spread effect sits under SpreadManager
        // and the timer reads 7.
        Program.Play("0.5", "UIGameManager.CatTimeDownClick", "0.1");
        Assert.Single(Fresh.All<SpreadComponent>(), s => s.transform.parent == SpreadManager.Instance.transform);
        Assert.Equal("7", Fresh.Hud("_TextProcessTimeGetReward"));
        Assert.DoesNotContain(Fresh.All<NodeComponent>(), n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        // After 6.5 more seconds, 7.1 in total, the box has dropped.
        Program.Play("6.5");
        Assert.Contains(Fresh.All<NodeComponent>(), n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AVipBoardMergesTwoIdleCatsOfOneLevelByItself()
    {
        // The 99 paid cents give a VIP player with two level-1 cats and a level-3 cat.
        Fresh.Saved(1, 99f, (0, 0, 1), (0, 1, 1), (0, 2, 3));
        Program.Play("20");
        Assert.Equal(new[] { 1, 1, 3 }, Cats());
        Program.Play("16");
        // The 20 seconds leave the levels unchanged; by 36 seconds the two level-1 cats have
        // merged into a level 2.
        Assert.Equal(new[] { 2, 3 }, Cats());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TappingACatGivesItMoodUpToTheMaximum()
    {
        Fresh.Saved(1, (0, 0, 1));
        Program.Play("10");
        int mood = PlayerData.LoadItemMood(0, 0);
        // Mood after ten seconds lies between 90 and 95, so one tap's +5 stays at or below 100.
        Assert.InRange(mood, 90, 95);
        NodeComponent cat = Fresh.All<NodeComponent>().Single(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemGrid);
        Program.Play("tap", Fresh.At(cat));
        Assert.Equal(mood + 5, PlayerData.LoadItemMood(0, 0));
        Assert.Equal(1, PlayerData._ClickOnCat);
        Program.Play("tap", Fresh.At(cat));
        // The second tap would give 95 to 100 plus 5, and it is capped at 100.
        Assert.Equal(100, PlayerData.LoadItemMood(0, 0));
        Assert.Empty(Engine.Errors);
    }
}
