using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void EveryCatLevelIsFoundAndAMissingLevelGivesTheFirst()
    {
        Fresh.Start();
        ItemNodeGroupData group = Resources.Load<ItemNodeGroupData>("ItemNodeGroupData");
        Assert.Equal(GameConfig._MaxLevelItem, group.GetSize());
        for (int level = 1; level <= GameConfig._MaxLevelItem; level++)
        {
            Assert.Equal(level, group.GetDataItemWithLevel(level).level);
        }
        // First launch seeds level 0.
        Assert.Same(group.GetDataWithIndex(0), group.GetDataItemWithLevel(0));
    }

    [Fact]
    public void BuyLevelIsTheUnlockedLevelsBuyUnlockAndNeverAbove()
    {
        Fresh.Start();
        ItemNodeGroupData group = Resources.Load<ItemNodeGroupData>("ItemNodeGroupData");
        for (int unlocked = 1; unlocked <= group.GetSize(); unlocked++)
        {
            ItemNodeData buy = group.GetBuyItemLevel(unlocked);
            Assert.Equal(group.GetDataItemWithLevel(unlocked).buy_unlock, buy.level);
            Assert.InRange(buy.level, 1, unlocked);
        }
    }

    [Fact]
    public void EachAbilityHasLevelsFromOneAndGetsItsOwnRowsPercent()
    {
        Fresh.Start();
        Engine.LoadScene(() => new GameObject("equipment").AddComponent<EquipmentManager>());
        Assert.Empty(Engine.Errors);
        EquipmentManager manager = EquipmentManager.Instance;
        EquipmentGroupData rows = Resources.Load<EquipmentGroupData>("EquipmentGroupData");
        // The shop's equipment tab reads its first 8 rows unchecked.
        Assert.True(rows.GetSize() >= 8);
        Assert.Equal(0f, manager.GetPercents(EquipmentEnums.AbilityId.DiscountBuy));

        EquipmentData[] all = Enumerable.Range(0, rows.GetSize()).Select(rows.GetDataWithIndex).ToArray();
        foreach (var ability in all.GroupBy(r => r.AbilityId))
        {
            Assert.Equal(Enumerable.Range(1, ability.Count()), ability.Select(r => r.Level).OrderBy(l => l));
        }
        foreach (EquipmentData row in all)
        {
            manager.SetAbility(row.AbilityId, row.Level);
            Assert.Equal(row.Value, manager.GetPercents(row.AbilityId));
        }
    }
}
