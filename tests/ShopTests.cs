/*
 * Checks the shop's cat tab, its equipment tab and the fish shop. Cat rows cost coins or fish and
 * are locked above the unlock level. Equipment costs coins and raises income or lowers prices.
 * Shop closes may ask for ads, and the fish shop's video gives free fish up to a daily limit.
 * Coins are set as PlayerData.Coins with PlayerData.CoinUnit, so 6 in unit 1 is six of that larger
 * unit. Each buy either takes its full price and adds its item, or takes nothing and shows a
 * message.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void BuyingACatFromTheShopTakesItsPriceAndDropsABox()
    {
        Fresh.Game(Fresh.Closed.Append("UIGameManager.OpenShop").ToArray());
        UIItemView[] rows = Fresh.All<UIItemView>();
        // Only the first row is named; every other row is hidden as ????.
        Assert.Equal(new[] { "Pebble", "????" }, rows.Select(r => Fresh.Text(r, "_TextName")).Distinct());
        Assert.Equal("110", Fresh.Text(rows[0], "_TextPrices"));
        Program.Play("UIItemView[0].TouchDown");
        // The first cat costs 110, so 1000 coins before the buy leave 890.
        Assert.Equal(890.0, PlayerData.Coins, 3);
        Assert.Single(Fresh.All<NodeComponent>(), n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FishRowsCostFishRowsAboveTheBuyLevelAreLockedAndShortFundsTakeNothing()
    {
        Fresh.Game(Fresh.Closed);
        PlayerData.LastLevelUnlocked = 6;
        Program.Play("UIGameManager.OpenShop");
        UIItemView[] rows = Fresh.All<UIItemView>();
        // At unlock level 6, the buy button of row 4 is disabled.
        Assert.False(rows[4].transform.Find("_BuyButton").GetComponent<Button>().interactable);
        Assert.Equal("????", Fresh.Text(rows[6], "_TextName"));
        // Row 2 costs 3 fish, and the buy leaves 7, so there were 10 before.
        Assert.Equal("x3", Fresh.Text(rows[2], "_TextPrices"));
        int nodes = Fresh.All<NodeComponent>().Length;
        Program.Play("UIItemView[2].TouchDown");
        Assert.Equal(7, PlayerData.FishBuff);

        PlayerData.FishBuff = 1;
        // Row 3 costs more than the one fish left, so nothing is taken and a message shows.
        Program.Play("UIItemView[3].TouchDown");
        Assert.Equal(1, PlayerData.FishBuff);
        Assert.True(Fresh.Shows("Not enough fish!"));
        PlayerData.Coins = 10;
        // With 10 coins the 110-coin row fails as well.
        Program.Play("UIItemView[0].TouchDown");
        Assert.Equal(10, PlayerData.Coins);
        Assert.True(Fresh.Shows("Not enough coins!"));
        // After 1.5 seconds the lucky cat panel is open, and of the three buys only the fish one
        // added a node.
        Program.Play("1.5");
        Assert.True(Fresh.Open("_TransLuckyCat"));
        Assert.Equal(nodes + 1, Fresh.All<NodeComponent>().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuyingEquipmentTakesItsPriceSavesTheLevelAndRaisesIncome()
    {
        Fresh.Game(Fresh.Closed);
        PlayerData.Coins = 6;
        PlayerData.CoinUnit = 1;
        // Income is read before the buy, so the 1.02 factor can be checked against it.
        double income = EarningManager.Instance.GetPerSec();
        // Buying row 1 of the equipment tab takes 5 of the 6 in unit 1, saves level 1 under its
        // PlayerPrefs key and multiplies income by 1.02.
        Program.Play("UIGameManager.OpenShop", "UIShopManager.EnableTabOther", "UIOtherView[1].OnBuyOther");
        UIOtherView[] rows = Fresh.All<UIOtherView>();
        Assert.Equal(1.0, PlayerData.Coins, 3);
        Assert.Equal(1, PlayerPrefs.GetInt(EquipmentEnums.GetKey(EquipmentEnums.AbilityId.IncreaseEarnCoins)));
        Assert.True(Fresh.Shows("x1.02"));
        Assert.Equal(income * 1.02, EarningManager.Instance.GetPerSec(), 3);
        // The bought row shows as owned.
        Assert.True(rows[1].transform.Find("_TransformOwnedActive").gameObject.activeSelf);
        Assert.Equal("40K", Fresh.Text(rows[3], "_TextPrices"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheCouponBookTakesItsPercentOffTheCatRowsAndTheBuy()
    {
        Fresh.Game(Fresh.Closed);
        PlayerData.Coins = 6;
        PlayerData.CoinUnit = 1;
        // Buys row 0 of the equipment tab, then returns to the cat tab to read the discounted
        // price.
        Program.Play("UIGameManager.OpenShop", "UIShopManager.EnableTabOther", "UIOtherView[0].OnBuyOther", "UIShopManager.EnableTabItem");
        UIItemView row = Fresh.All<UIItemView>()[0];
        // 110 less 2% is 107.8, and the buy takes exactly that.
        Assert.Equal("107.8", Fresh.Text(row, "_TextPrices"));
        Assert.Equal("2%", Fresh.Text(row, "_TextDiscount"));
        double coins = Fresh.Coins();
        Program.Play("UIItemView[0].TouchDown");
        Assert.Equal(coins - 107.8, Fresh.Coins(), 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EveryFifthShopCloseAsksForAnInterstitialAtVip1AndForNoAdAboveIt()
    {
        // Each round opens the shop, closes it and waits a second; the six rounds follow a first
        // wait of 121 seconds.
        string[] shop = Enumerable.Repeat(new[] { "UIGameManager.OpenShop", "ShopManager.DisableHud", "1" }, 6).SelectMany(s => s).Prepend("121").ToArray();
        Fresh.Saved(1, 99f);
        // At 99 paid, which is VIP1, six closes give one request: the fifth close.
        Assert.Equal(1, Fresh.Calls(Fresh.Logged(() => Program.Play(shop)), "RequestInterstitial"));
        Fresh.Saved(1, 499f);
        string log = Fresh.Logged(() => Program.Play(shop));
        // At 499 paid, neither an interstitial nor a reward video is asked for.
        Assert.Equal(0, Fresh.Calls(log, "RequestInterstitial") + Fresh.Calls(log, "RewardVideoShow"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EquipmentTwoLevelsUpIsLockedAndShortCoinsBuyNothing()
    {
        Fresh.Game(Fresh.Closed);
        PlayerData.Coins = 4;
        PlayerData.CoinUnit = 1;
        // 4 in unit 1 is short of the price of row 0, which 6 in unit 1 could pay.
        Program.Play("UIGameManager.OpenShop", "UIShopManager.EnableTabOther", "UIOtherView[0].OnBuyOther");
        UIOtherView[] rows = Fresh.All<UIOtherView>();
        Assert.Equal(4.0, PlayerData.Coins, 3);
        Assert.Equal(0, PlayerPrefs.GetInt(EquipmentEnums.GetKey(EquipmentEnums.AbilityId.DiscountBuy)));
        // Row 2 is two levels up, so its price is hidden.
        Assert.Equal("????", Fresh.Text(rows[2], "_TextPrices"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheFishShopListsSixPacksAndItsVideoGivesAFishUpToTenADay()
    {
        Fresh.Saved(1);
        Program.Play("2", "UIGameManager.OpenFishShop", "1");
        // Reads the six packs' price and count texts, numbered 0 to 5, in pairs.
        Assert.Equal("$0.99 x7 $1.99 x15 $3.99 x30 $5.99 x45 $11.99 x100 $23.99 x220",
            string.Join(" ", Enumerable.Range(0, 6).SelectMany(i => new[] { "_TextFishPrice" + i, "_TextFishCount" + i }).Select(n => GameObject.Find(n).GetComponent<Text>().text)));
        int fish = PlayerData.FishBuff;
        // One video gives a fish, and the counter shows 1/10.
        Program.Play("FishShopManager.BtnAdLoadFish", "1");
        Assert.Equal(fish + 1, PlayerData.FishBuff);
        Assert.Equal("1/10", Fresh.Shown("_TextFreeFishTimes"));
        // Left open, the shop asks for the next video within a minute.
        Program.Play("61", "FishShopManager.BtnAdLoadFish", "1");
        Assert.Equal(fish + 2, PlayerData.FishBuff);

        // With the count set to 9, the next video is the tenth of the day.
        PlayerData._FreeFishTimes = 9;
        Program.Play("FishShopManager.DisableHud", "UIGameManager.OpenFishShop", "1", "FishShopManager.BtnAdLoadFish", "1");
        Assert.Equal("10/10", Fresh.Shown("_TextFreeFishTimes"));
        // An eleventh video is refused with a message and gives no fish.
        Program.Play("FishShopManager.DisableHud", "UIGameManager.OpenFishShop", "1", "FishShopManager.BtnAdLoadFish", "1");
        Assert.Equal("No more free videos today.", Fresh.Message());
        Assert.Equal(fish + 3, PlayerData.FishBuff);
        // The fish remain after a restart.
        Fresh.Restart("1");
        Assert.Equal(fish + 3, PlayerData.FishBuff);
        Assert.Empty(Engine.Errors);
    }
}
