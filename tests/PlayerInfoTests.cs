using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerInfoTests
{
    [Fact]
    public void TheExportCarriesTheBoardWhatWasPlayedAndTheSavedLoginDay()
    {
        Fresh.Game(Fresh.Closed.Concat(new[] { "UIGameManager.BuyCat", "3", "tap", "-1.7,-0.9", "3", "drag", "-1.7,-0.9", "1.3,1.4", "2", "PlayerInfo.GetPlayerInfo" }).ToArray());
        PlayerInfoData data = PlayerInfoData.GetInstance();
        Assert.Equal("0|0|2", data.CatsInScene1);
        Assert.Equal((1, 1, 2), (data.BuyCatsTimes, data.MergeTimes, data.CatMaxLevel));
        Assert.Equal(PlayerData.FishBuff.ToString(), data.FishAmount);
        Assert.Equal(Helper.GetTime().Day, data.PreDailyBonus);
        Assert.Empty(Engine.Errors);
    }
}
