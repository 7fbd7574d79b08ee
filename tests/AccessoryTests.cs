/*
 * Drives the accessory shop through Program.Play steps and checks what it changes in PlayerData
 * and on screen. Each test starts from Fresh.Game or Fresh.Saved, which give an empty engine and
 * its own save folder. It then opens the shop, acts on a row found by ID and reads the per-ID
 * state back with PlayerData.LoadItemShopAccessory. In these tests 0 is never bought, 1 is owned
 * but not placed, and 2 is placed. Every test ends by checking that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AccessoryTests
{
    /// <summary>
    /// Searches only active ShopAccessoryItem components, so the shop must be open; First throws
    /// when no active row has the ID.
    /// </summary>
    static ShopAccessoryItem Row(string id) => Fresh.All<ShopAccessoryItem>().First(r => r.GetID() == id);

    [Fact]
    public void BoughtAccessoryIsPlacedSavedRecoveredAndPutBackWithItsGain()
    {
        Fresh.Game(Fresh.Closed);
        // Coins are a mantissa times 1000 to the power CoinUnit, so 6 with unit 1 is 6000 coins
        // against row 1's "5K" price.
        PlayerData.Coins = 6;
        PlayerData.CoinUnit = 1;
        Program.Play("UIGameManager.OpenAccessoryShop");
        Row("1").PurchaseAction();
        // 6 − 5 leaves 1 in thousands; the last argument is the decimal precision of the
        // comparison.
        Assert.Equal(1.0, PlayerData.Coins, 3);
        // Buying opens the GridObj placement panel and shows the item's "x2" text.
        Assert.True(Fresh.Open("GridObj"));
        Assert.True(Fresh.Shows("x2"));
        Program.Play("UIAccessoryManager.SaveAccessory");
        Assert.False(Fresh.Open("GridObj"));
        // The panel closes on save, and the item is then stored as placed.
        Assert.Equal(2, PlayerData.LoadItemShopAccessory("1"));

        Program.Play("UIGameManager.OpenAccessoryShop");
        // A put on a placed item recovers it: the state drops to 1, the row's button reads "PUT"
        // and "x1" is shown.
        Row("1").PutAction();
        Assert.Equal(1, PlayerData.LoadItemShopAccessory("1"));
        Assert.Equal("PUT", Fresh.Text(Row("1"), "_TextPropertyAction"));
        Assert.True(Fresh.Shows("x1"));
        // Putting the owned item back records 2 without a SaveAccessory step.
        Row("1").PutAction();
        Assert.Equal(2, PlayerData.LoadItemShopAccessory("1"));
        Assert.True(Fresh.Shows("x2"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATapLeavesAPlacedItemAndInEditModeAPressMovesItWhileOnlyItsRecoverButtonTakesItBack()
    {
        Fresh.Saved(1);
        // Row 2 is priced at 5 fish, so 10 fish covers it.
        PlayerData.FishBuff = 10;
        Program.Play("UIGameManager.OpenAccessoryShop");
        Row("2").PurchaseAction();
        Program.Play("UIAccessoryManager.SaveAccessory");
        // Single also checks that only one active item carries ID 2.
        NodeItemAccessory item = Fresh.All<NodeItemAccessory>().Single(n => n.GetID() == "2");
        // A plain tap followed by one second leaves the item placed.
        Program.Play("tap", Fresh.At(item.transform.position), "1");
        Assert.Equal(2, PlayerData.LoadItemShopAccessory("2"));

        Program.Play("UIGameManager.OpenAccessoryShop");
        // The first put recovers the item and the second places it again, which is the state in
        // which the drag below moves it.
        Row("2").PutAction();
        Row("2").PutAction();
        Program.Play("1");
        // Looked up again after the recover and put, so the checks run on the item now active for
        // ID 2.
        item = Fresh.All<NodeItemAccessory>().Single(n => n.GetID() == "2");
        Vector3 at = item.transform.position;
        // Drags 2.2 units straight down; the item moves but stays placed (state 2).
        Program.Play("drag", Fresh.At(at), Fresh.At(at + new Vector3(0f, -2.2f, 0f)), "1");
        Assert.NotEqual(at, item.transform.position);
        Assert.Equal(2, PlayerData.LoadItemShopAccessory("2"));
        // Only the tap on the item's _EditObj/_BtnRevcover child takes it back to 1.
        Program.Play("tap", Fresh.At(item.transform.Find("_EditObj/_BtnRevcover").position), "1");
        Assert.Equal(1, PlayerData.LoadItemShopAccessory("2"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RowsShowTheirPriceAndShortCoinsShortFishAndQuestItemsBuyNothing()
    {
        Fresh.Game(Fresh.Closed);
        // 4 with unit 1 is 4000 coins, short of "5K", and 2 fish is short of row 2's 5.
        PlayerData.Coins = 4;
        PlayerData.CoinUnit = 1;
        PlayerData.FishBuff = 2;
        Program.Play("UIGameManager.OpenAccessoryShop");
        // Row 3 shows "Quests" instead of a price and cannot be bought at all.
        Assert.Equal(new[] { "5K", "5", "Quests" }, new[] { "1", "2", "3" }.Select(id => Fresh.Text(Row(id), "_TextData")));
        Row("1").PurchaseAction();
        Assert.True(Fresh.Shows("Not enough coins!"));
        Row("2").PurchaseAction();
        Assert.True(Fresh.Shows("Not enough fish!"));
        Row("3").PurchaseAction();
        Assert.True(Fresh.Shows("Complete quests to get this item."));
        Assert.Equal(4.0, PlayerData.Coins, 3);
        Assert.Equal(2, PlayerData.FishBuff);
        // Distinct collapses the three states to a single 0, so none of the items was bought.
        Assert.Equal(new[] { 0 }, new[] { "1", "2", "3" }.Select(PlayerData.LoadItemShopAccessory).Distinct());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFullRoomRefusesToSaveUntilOneIsRecovered()
    {
        Fresh.Saved(1);
        // State 1 is written before the restart, so all five load as owned and unplaced.
        foreach (string id in new[] { "1", "2", "3", "4", "5" }) PlayerData.SaveItemShopAccessory(id, 1);
        Fresh.Restart(Fresh.Closed);
        foreach (string id in new[] { "1", "2", "3", "4", "5" })
        {
            Program.Play("UIGameManager.OpenAccessoryShop");
            Row(id).PutAction();
        }
        // The four totals on GridObj after five puts, each shown as value/cap.
        Assert.Equal(new[] { "1/8", "1/8", "0.05/0.5", "1/5" }, new[] { "_TextBuffTime", "_TextOfflineTime", "_TextDiscount", "_TextDropTime" }.Select(f => Fresh.Text(UIAccessoryManager.Instance.GridObj.transform, f)));
        Program.Play("UIAccessoryManager.SaveAccessory");
        // With five placed, saving is refused and the panel stays open; after the fifth is
        // recovered, four save, which this room accepts.
        Assert.True(Fresh.Shows("This room holds no more accessories."));
        Assert.True(Fresh.Open("GridObj"));
        Program.Play("UIGameManager.OpenAccessoryShop");
        Row("5").PutAction();
        Program.Play("UIAccessoryManager.SaveAccessory");
        Assert.False(Fresh.Open("GridObj"));
        // Items 1 to 4 end placed, and item 5 is back to owned.
        Assert.Equal(new[] { 2, 2, 2, 2, 1 }, new[] { "1", "2", "3", "4", "5" }.Select(PlayerData.LoadItemShopAccessory));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnItemOfAnotherRoomKeepsItsSavedCellAndARecoveredVipItemGivesBackItsRaisedCap()
    {
        Fresh.Saved(11);
        foreach (string id in new[] { "1", "7" })
        {
            PlayerData.SaveItemShopAccessory(id, 2);
            // Items 1 and 7 are saved as placed at cell (0, 0).
            PlayerData.SaveItemShopAccessoryPoi(id, 0, 0);
        }
        PlayerData.SaveItemShopAccessory("11", 1);
        Fresh.Restart(Fresh.Closed);
        // Searches Engine.Objects without the active filter that Fresh.All applies, so item 7 is
        // found even when its room is not shown.
        NodeItemAccessory item = Engine.Objects.Select(g => g.GetComponent<NodeItemAccessory>()).First(n => n != null && n.GetID() == "7");
        Assert.Equal((0, 0), (item.GetX(), item.GetY()));

        Program.Play("UIGameManager.OpenAccessoryShop");
        Row("11").PutAction();
        // Placing item 11 raises the buff time to 3 and its cap from 8 to 10; recovering it
        // restores "1/8".
        Assert.Equal("3/10", Fresh.Text(UIAccessoryManager.Instance.GridObj.transform, "_TextBuffTime"));
        Program.Play("UIGameManager.OpenAccessoryShop");
        Row("11").PutAction();
        Assert.Equal("1/8", Fresh.Text(UIAccessoryManager.Instance.GridObj.transform, "_TextBuffTime"));
        Assert.Empty(Engine.Errors);
    }
}
