/*
 * Checks the VIP grade, which follows the total money paid: the HUD text, the extra room it gives,
 * its daily gift, and purchases kept across restarts. Purchases count only when a
 * PurSucccessMessage arrives, and UIGameManager.AddCoin pays as a purchase does.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Fresh;

public class VipTests
{
    [Fact]
    public void TheGradeFollowsTheMoneyPaidAndGivesMoreRoomOnTheNextStart()
    {
        Fresh.Game(Started);
        Assert.Equal("VIP", Hud("_TextVipGrade"));
        // The game's test button pays 0.99: exactly VIP1's 99 cents.
        Program.Play("UIGameManager.AddCoin");
        Assert.Equal("VIP1", Hud("_TextVipGrade"));
        UnityCallAndroid.instance.PurSucccessMessage("removeads");
        // Ad removal adds 299, so 99 + 299 + 99 = 497 cents.
        Program.Play("UIGameManager.AddCoin");
        // 497 cents, below VIP2's 499.
        Assert.Equal(1, VipManager.Instance.LoadCurrentVipGrade());
        // A third AddCoin reaches 596 cents, above VIP2's 499.
        Program.Play("UIGameManager.AddCoin");
        Assert.Equal("VIP2", Hud("_TextVipGrade"));
        Restart("1");
        // After the restart, VIP2 adds 2 to the room size of 12.
        Assert.Equal(12 + 2, GameManager.Instance.SingleMaxroomSize);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheDailyGiftIsClaimedOnceADayAndOnlyWithAGrade()
    {
        Fresh.Game(Started);
        int fish = PlayerData.FishBuff;
        // Without a grade, the gift gives nothing.
        Program.Play("UIGameManager.OpenVip", "VipManager.ClaimGift");
        Assert.Equal(fish, PlayerData.FishBuff);
        Program.Play("UIGameManager.AddCoin", "VipManager.ClaimGift");
        // At VIP1 the gift is 5 fish, and the claim button is then disabled.
        Assert.Equal(fish + 5, PlayerData.FishBuff);
        Assert.False(Find<Button>("VipManager/_TransformVip/_ButtonClaim").interactable);
        Program.Play("VipManager.ClaimGift");
        // A second claim on the same day gives nothing.
        Assert.Equal(fish + 5, PlayerData.FishBuff);
        // Back a day later: the daily reset clears the claim.
        PlayerData._LastTimeDailyTask = Helper.GetUtcTime().AddHours(-25).ToString("yyyy-MM-dd HH:mm:ss");
        PlayerData.SaveLastTimeTask();
        Program.Play("pause", "resume", "VipManager.ClaimGift");
        Assert.Equal(fish + 10, PlayerData.FishBuff);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PaidPurchasesAreKeptAndAnUnansweredBuyPaysNothing()
    {
        Fresh.Game(Started);
        int fish = PlayerData.FishBuff;
        // The buy buttons without a purchase message give nothing, not even a paid total.
        Program.Play("UIGameManager.OpenFishShop", "FishShopManager.Btn7Click", "FishShopManager.BtnRemoveAd", "2");
        Assert.Equal(fish, PlayerData.FishBuff);
        Assert.False(PlayerData.IsRemoveAds);
        Assert.Equal(0f, PlayerData._MoneyPay);
        // The fish_7 message adds 7 fish and 99 cents, which is VIP1.
        UnityCallAndroid.instance.PurSucccessMessage("fish_7");
        Program.Play("1.5");
        Assert.Equal((fish + 7).ToString(), Hud("_TextFishNumber"));
        Assert.Equal("VIP1", Hud("_TextVipGrade"));
        UnityCallAndroid.instance.PurSucccessMessage("removeads");
        Restart("1");
        Assert.Equal(fish + 7, PlayerData.FishBuff);
        Assert.True(PlayerData.IsRemoveAds);
        // 99 cents for fish_7 and 299 for ad removal, kept after the restart.
        Assert.Equal(99f + 299f, PlayerData._MoneyPay);
        Assert.Empty(Engine.Errors);
    }
}
