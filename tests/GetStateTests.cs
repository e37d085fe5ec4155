/*
 * Exercises GetState on a save that Play.Start leaves empty: item and perk records written to
 * PlayerPrefs and read back, bag-slot allocation, unit stats from worn gear and perks, and upgrade
 * and trade prices. FreshSave runs first in each test because GetPlayerStatsu loads values the
 * others depend on, such as bag size, and it must run again after those prefs change. Expected
 * numbers are worked out inline from the record fields.
 */
using UnityEngine;
using Xunit;

/// <summary>The save and the rules in GetState, on an empty save.</summary>
public class GetStateTests
{
    /// <summary>
    /// The loaders read these fields back as: [0] ID 5, [1] ATK 40, [3] weight 6, [12] rarity 2,
    /// [14] rage skill 13, [15] upgrade count 1 and [16] rage skill level 2. Index 6 is the ability
    /// 6 that adds 10% attack.
    /// </summary>
    static readonly int[] Sword = { 5, 40, 0, 6, 0, 3, 6, 10, -1, -1, -1, -1, 2, 7, 13, 1, 2 };

    static void FreshSave()
    {
        Play.Start();
        GetState.GetPlayerStatsu();
    }

    [Fact]
    public void ItemRecordsRoundTripThroughTheSaveAndTheLoaders()
    {
        FreshSave();
        // An empty string parses to seventeen zeros.
        Assert.Equal(new int[17], GetState.ItemIndexData(""));
        // Slot -1 asks for the first free slot, which is 0 on an empty save.
        int slot = GetState.SetGetItemData(Sword, -1, false);
        Assert.Equal(0, slot);
        Assert.Equal(Sword, GetState.ItemIndexData(PlayerPrefs.GetString("ItemData0")));
        Assert.Equal(1, GetState.GetItemIndex());
        // An explicit slot is returned as given. The loaders below place this true-flagged record
        // in the box list, not the bag.
        Assert.Equal(3, GetState.SetGetItemData(Sword, 3, true));
        GetState.GetItemData(-1, true, -1);
        GetState.GetItemBoxList();
        Assert.Equal(1, GlobalParam.itemHaveNum);
        ItemDataList item = GetState.haveItemDataList[0];
        Assert.Equal((0, 5, 40, 6, 2, 13, 1, 2), (item.itemIndex, item.ID, item.ATK, item.Weight, item.Rearty, item.rageSkillID, item.kyoukaCount, item.rageSkillLevel));
        Assert.Equal(3, GetState.haveItemBoxDataList.Single().itemIndex);
        // Read back as: rarity 2, perk 6, buff 10, debuff 19, debuff amount -3, stored at index 4.
        GetState.SetGetParkData(new[] { 2, 6, 6, 10, 19, -3 }, 4);
        GetState.GetParkDataList();
        ParkDataList park = GetState.haveParkDataList.Single();
        Assert.Equal((4, 2, 6, 10, 19, -3), (park.dataIndex, park.rearty, park.parkID, park.buffNum, park.debuffID, park.debuffNum));
        Assert.Equal(1, GlobalParam.haveParkNum);
    }

    [Fact]
    public void AFullBagHasNoFreeSlotAndSavesNothing()
    {
        FreshSave();
        // Filling the bag hands out consecutive slots from 0.
        for (int i = 0; i < GlobalParam.maxHaveItemNum; i++) Assert.Equal(i, GetState.SetGetItemData(Sword, -1, false));
        Assert.Equal(-1, GetState.GetItemIndex());
        // With no free slot it returns -1 and writes no key past the last slot.
        Assert.Equal(-1, GetState.SetGetItemData(Sword, -1, false));
        Assert.False(PlayerPrefs.HasKey("ItemData" + GlobalParam.maxHaveItemNum));
        // A bigger bag from the develop device opens new slots.
        PlayerPrefs.SetInt("DevelopPower33", 2);
        GetState.GetPlayerStatsu();
        // With DevelopPower33 at 2 the capacity grows, and the first new free slot equals
        // defaltHaveItemNum, the old count.
        Assert.Equal(GlobalParam.defaltHaveItemNum, GetState.GetItemIndex());
    }

    [Fact]
    public void UnitStatsComeFromTheWornItemsAndPerksAndThePreviewSwapsOne()
    {
        FreshSave();
        GetState.GetUnitParam(false, -1, -1, 1, true, -1, 0, false, null);
        int bareATK = GlobalParam.ATK[0];
        Assert.Equal(-1, GlobalParam.weaponObjID[0]);
        // With no gear, level 1 × 2 plus stat 10 × 3 gives 32 at 100%.
        Assert.Equal((1 * 2 + 10 * 3) * 100 / 100, bareATK);

        GetState.SetGetItemData(Sword, 0, false);
        PlayerPrefs.SetInt("UnitItem0_0", 0);
        GetState.SetGetParkData(new[] { 0, 6, 6, 10, -1, 0 }, 0);
        PlayerPrefs.SetInt("EquipPark0", 0);
        GetState.GetUnitParam(false, -1, -1, 1, true, -1, 0, false, null);
        // Attack from the sword (40), its ability 6 (+10%) and the perk's ability 6 (+10%).
        Assert.Equal((2 + 30 + 40) * 120 / 100, GlobalParam.ATK[0]);
        Assert.Equal(5, GlobalParam.weaponObjID[0]);
        Assert.Equal(13, GlobalParam.rageSkillID[0]);
        Assert.Equal(ParkData.RageSkillDatas[13, 2], GlobalParam.maxRage[0]);
        Assert.Equal(6, GlobalParam.weight[0]);

        int[] axe = (int[])Sword.Clone();
        axe[0] = 20; axe[1] = 90; axe[6] = -1;
        GetState.SetGetItemData(axe, 1, false);
        // The preview puts slot 1's axe in place of worn slot 0. The axe has no ability 6, so (2 +
        // 30 + 90) × 110 / 100 = 134.
        GetState.GetUnitParam(true, 0, 1, 1, true, -1, 0, false, null);
        Assert.Equal(20, GlobalParam.weaponObjID[0]);
        Assert.Equal((2 + 30 + 90) * 110 / 100, GlobalParam.ATK[0]);
        // The next plain call puts the worn sword back.
        GetState.GetUnitParam(false, -1, -1, 1, true, -1, 0, false, null);
        Assert.Equal(5, GlobalParam.weaponObjID[0]);
    }

    [Fact]
    public void UpgradeStepsGrowAndPricesFollowTheMarket()
    {
        FreshSave();
        // The step from 100 is 105 with upgrade count 0 and 109 with count 4. A value of 3 on type
        // 1 gives 4.
        Assert.Equal(105, GetState.GetItemGreadNum(0, 100, 0));
        Assert.Equal(109, GetState.GetItemGreadNum(0, 100, 4));
        Assert.Equal(4, GetState.GetItemGreadNum(1, 3, 0));

        var list = new List<ItemDataList> { new ItemDataList(0, 5, 40, 0, 6, 0, 3, -1, -1, -1, -1, -1, -1, 2, 0, 13, 1, 2) };
        GetState.GetTradRate();
        int state = PlayerPrefs.GetInt("PriceLateStietion");
        Assert.InRange(state, 0, 4);
        // (40 + 3 + 10) × 3 × 12 / 10 = 1908 / 10 = 190 in integer arithmetic. The plain sell
        // price is half of that, 95.
        int value = (40 + 3 + 10) * 3 * 12 / 10;
        Assert.Equal((int)(value * 0.5f), GetState.GetSellPrice(list, 0, false));
        Assert.Equal((int)(value * GlobalParam.itemSellPriceRate[0]), GetState.GetSellPrice(list, 0, true));
        Assert.Equal((int)(value * GlobalParam.itemBuyPriceRate[0]), GetState.GetBuyPrice(list, 0));
        Assert.True(GetState.GetBuyPrice(list, 0) > GetState.GetSellPrice(list, 0, true));
        Assert.Equal(0, GetState.CheckIntNum(-5));
        // CheckIntNum clamps to 0 through 99999999.
        Assert.Equal(99999999, GetState.CheckIntNum(int.MaxValue));
    }
}
