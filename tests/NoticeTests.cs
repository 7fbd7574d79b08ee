/*
 * Drives the game through Program.Play, which runs named actions in order, and in which numeric
 * entries let game time pass in seconds. The tests check three things: the upgrade offer after a
 * shop buy, the notices that follow the unlock panel at certain levels, and when ads are
 * requested. Fresh sets up each game, and every test ends by requiring Engine.Errors to be empty.
 * Ad calls are counted by name in the console output captured by Logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class NoticeTests
{
    /// <summary>
    /// Lists each item box on the board as "box" plus its level, which shows the level of cat a buy
    /// dropped.
    /// </summary>
    static string[] Boxes() => Fresh.All<NodeComponent>().Where(n => n.GetPoolId() == PoolEnums.PoolId.BaseItemBox).Select(n => "box " + n.GetLevel()).ToArray();

    [Fact]
    public void AnUpgradeOfferPaidWithFishOrAnAdGivesTheHigherCatAndDecliningTheBoughtOne()
    {
        Fresh.Saved(6);
        Program.Play("2"); // the day's fish is in
        ConfigData.Upgrade_Chance = 1f; // every buy rolls the offer
        PlayerData.FishBuff = 1;
        // Opens the shop, buys the first row and waits a second, which shows the offer.
        Program.Play("UIGameManager.OpenShop", "UIItemView[0].TouchDown", "1");
        Assert.True(Fresh.Open("_TransformUpgradeHud"));
        // With one fish, the offer's fish price reads x1.
        Assert.Equal("x1", Shown("_TextFishUpgrade"));
        // While the offer is open, the buy has not dropped a box yet.
        Assert.Empty(Boxes());
        // Paying with the fish closes the offer, spends the only fish, and drops a level-2 box
        // instead of the bought level-1 one.
        Program.Play("Upgrademanager.Fish", "1");
        Assert.False(Fresh.Open("_TransformUpgradeHud"));
        Assert.Equal(0, PlayerData.FishBuff);
        Assert.Equal(new[] { "box 2" }, Boxes());

        Program.Play("UIItemView[0].TouchDown", "1");
        // With no fish left the fish button is disabled, so an ad is the only way left to accept.
        Assert.False(Find<Button>("_BtnFish").interactable);
        // The ad gives the higher level-2 box as well.
        Program.Play("Upgrademanager.Ad", "1");
        Assert.False(Fresh.Open("_TransformUpgradeHud"));
        Assert.Equal(new[] { "box 2", "box 2" }, Boxes());

        // Declining closes the offer and then drops the bought level-1 box.
        Program.Play("UIItemView[0].TouchDown", "1", "Upgrademanager.CloseNoUpgrade", "Upgrademanager.DisableHud", "1");
        // Sorting makes the check independent of the order of the nodes.
        Assert.Equal(new[] { "box 1", "box 2", "box 2" }, Boxes().OrderBy(b => b));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClosingTheUnlockAtLevelsSixAndSevenShowsTheirNoticeOnceWhichClosesItselfAndShowsTheirButton()
    {
        Fresh.Game(Fresh.Closed);
        PlayerData.LastLevelUnlocked = 6;
        // Closing the unlock panel at level 6 opens the accessory notice, while its button stays
        // hidden.
        Program.Play("UnlockManager.DisableHud", "1");
        Assert.True(Fresh.Open("_TransAccessory"));
        Assert.False(IsOpen("UIGameManager/_BtnAccessory"));
        // Two seconds later the notice has closed itself and the button shows.
        Program.Play("2");
        Assert.False(Fresh.Open("_TransAccessory"));
        Assert.True(IsOpen("UIGameManager/_BtnAccessory"));

        PlayerData.LastLevelUnlocked = 7;
        // Level 7 opens the task notice and not the accessory one.
        Program.Play("UnlockManager.DisableHud", "1");
        Assert.True(Fresh.Open("_TransTaskNotice"));
        Assert.False(Fresh.Open("_TransAccessory"));
        Assert.False(IsOpen("UIGameManager/_BtnTask"));
        Program.Play("2");
        Assert.False(Fresh.Open("_TransTaskNotice"));
        Assert.True(IsOpen("UIGameManager/_BtnTask"));

        // Closed early, the notice's timer closes no panel opened after it.
        Program.Play("TaskNoticeManager.EnableHud", "TaskNoticeManager.DisableHud", "UIGameManager.OpenSettings", "3");
        Assert.True(Fresh.Open("_TransformSettingHud"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClosingTheUnlockAtLevelTwentyShowsTheDogsTipFiveSecondsLater()
    {
        Fresh.Game(Fresh.Closed);
        PlayerData.LastLevelUnlocked = 19;
        // At level 19 no tip shows, even six seconds after the close.
        Program.Play("UnlockManager.DisableHud", "6");
        Assert.False(Fresh.Open("_TransformDogsTips"));
        PlayerData.LastLevelUnlocked = 20;
        // At level 20 the tip is still hidden at 4.5 seconds and shows one second later.
        Program.Play("UnlockManager.DisableHud", "4.5");
        Assert.False(Fresh.Open("_TransformDogsTips"));
        Program.Play("1");
        Assert.True(Fresh.Open("_TransformDogsTips"));
        // The tips manager's DisableHud closes the tip again.
        Program.Play("TipsManager.DisableHud");
        Assert.False(Fresh.Open("_TransformDogsTips"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnceTheDeviceTurnsItOnAnInterstitialIsAskedForEachMinuteAfterAResumeUntilItsObjectGoesUnlessAdsAreRemovedOrTheGradeIsAboveVip1()
    {
        // The ad service's only trace is the stand-in activity's log of the call; the device's message turns the timed ad on.
        string log = Logged(() => Fresh.Game(Started.Concat(new[] { "pause", "resume", "121" }).ToArray()));
        // Before the device message, a pause, a resume and two minutes request no interstitial.
        Assert.Equal(0, Calls(log, "RequestInterstitial"));
        UnityCallAndroid.instance.ShowInsternalAd3Minute("true");
        // Once the message has turned it on, two minutes after a resume give two requests, one a
        // minute.
        Assert.Equal(2, Calls(Logged(() => Program.Play("pause", "resume", "121")), "RequestInterstitial"));
        // Destroying the InterstitialAd object ends the requests.
        Object.Destroy(Find<InterstitialAd>("InterstitialAd").gameObject);
        Assert.Equal(0, Calls(Logged(() => Program.Play("61")), "RequestInterstitial"));
        Fresh.Game(Started);
        UnityCallAndroid.instance.ShowInsternalAd3Minute("true");
        // Buying ad removal stops the requests, even with the device switch on.
        UnityCallAndroid.instance.PurSucccessMessage("removeads");
        Assert.Equal(0, Calls(Logged(() => Program.Play("pause", "resume", "61")), "RequestInterstitial"));
        // A save with 499 paid, a grade above VIP1, requests no interstitial either.
        Fresh.Saved(1, 499f);
        UnityCallAndroid.instance.ShowInsternalAd3Minute("true");
        Assert.Equal(0, Calls(Logged(() => Program.Play("pause", "resume", "61")), "RequestInterstitial"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnOpenShopShowsTheBannerItsCloseClosesItAndNoneShowsOnceAdsAreRemoved()
    {
        Fresh.Game(Started);
        // Opening the shop shows a banner, and closing the shop closes it.
        Assert.NotEqual(0, Calls(Logged(() => Program.Play("UIGameManager.OpenShop", "1")), "ShowBanner"));
        Assert.NotEqual(0, Calls(Logged(() => Program.Play("UIShopManager.Close", "1")), "CloseBanner"));
        UnityCallAndroid.instance.PurSucccessMessage("removeads");
        // After ad removal, opening the shop shows no banner.
        Assert.Equal(0, Calls(Logged(() => Program.Play("UIGameManager.OpenShop", "1")), "ShowBanner"));
        Assert.Empty(Engine.Errors);
    }
}
