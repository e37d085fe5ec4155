using Xunit;

/// <summary>The rules the game tables carry: every row that another table or the code reaches.</summary>
public class DataTests
{
    [Fact]
    public void MissionsAreasAndRanksPointAtRowsThatExist()
    {
        int missions = MissionData.AreaSeanDatas.GetLength(0);
        Assert.Equal(15, missions);
        Assert.Equal(5, MissionData.AreaDatas.GetLength(0));
        var seen = new HashSet<int>();
        foreach (int m in MissionData.AreaDatas) { Assert.InRange(m, 0, missions - 1); seen.Add(m); }
        Assert.Equal(15, seen.Count);
        for (int m = 0; m < missions; m++)
        {
            int rank = MissionData.AreaSeanDatas[m, 5];
            // The bandit board reads the same table by rank, so rank and mission map onto each other.
            Assert.Equal(m, MissionData.AreaSeanDatas[rank, 5]);
            Assert.InRange(MissionData.AreaSeanDatas[m, 6], 0, MissionData.AreaNameJp.Length - 1);
            Assert.InRange(MissionData.AreaSeanDatas[m, 7], 0, MissionData.TimeText.Length - 1);
            Assert.InRange(rank, 0, EventData.RankerInfoText.GetLength(0) - 1);
        }
        Assert.Equal(15, NPCData.RankerDatas.GetLength(0));
        Assert.True(NPCData.RankerName.Length >= NPCData.RankerDatas.GetLength(0));
    }

    [Fact]
    public void ItemRowsIndexOnlyInsideTheirTables()
    {
        int rows = ItemData.ItemDatas.GetLength(0);
        Assert.True(rows >= 173);
        Assert.Equal(rows, ItemData.ItemNameJp.Length);
        Assert.Equal(rows, ItemData.ItemNameEn.Length);
        for (int i = 0; i < rows; i++)
        {
            Assert.Equal(i, ItemData.ItemDatas[i, 0]);
            Assert.InRange(ItemData.ItemDatas[i, 13], 0, ItemData.AbirtyData.GetLength(0) - 1);
            Assert.InRange(ItemData.ItemDatas[i, 17], 0, 2);
            if (ItemData.ItemDatas[i, 17] == 0) Assert.InRange(ItemData.ItemDatas[i, 16], 0, ParkData.RageTypeEncount.GetLength(0) - 1);
            Assert.InRange(ItemData.ItemDatas[i, 18], 0, 3);
            Assert.InRange(ItemData.ItemDatas[i, 21], 0, 2);
            Assert.InRange(ItemData.ItemDatas[i, 10], 0, 39);
        }
        // The slot count is read from the rows, so the columns must hold that many slots.
        Assert.True(ItemData.AbirtyData.GetLength(1) >= 4 * (ItemData.AbirtyData.GetLength(0) / 4));
        for (int r = 0; r < ItemData.AbirtyData.GetLength(0); r++)
            for (int k = 0; k < ItemData.AbirtyData.GetLength(0) / 4; k++)
                Assert.InRange(ItemData.AbirtyData[r, k * 4], -1, 42);
        Assert.Equal(60, ItemData.NormalItemDatas.GetLength(0));
        Assert.Equal(60, ItemData.NormalItemNameJp.Length);
        Assert.NotEqual(1, ItemData.NormalItemDatas[44, 5]);
        Assert.Equal(88, ItemData.DeveropItemDatas.GetLength(0));
    }

    [Fact]
    public void DropListsAndNpcsNameRowsThatExist()
    {
        for (int i = 0; i < MissionData.NPCEquipeItemList.GetLength(0); i++)
            Assert.InRange(MissionData.NPCEquipeItemList[i, 0], 0, ItemData.ItemDatas.GetLength(0) - 1);
        for (int i = 0; i < MissionData.ItemMaterialList.GetLength(0); i++)
            Assert.InRange(MissionData.ItemMaterialList[i, 0], 0, 59);
        for (int k = 0; k < 14; k++) Assert.Equal(46 + k, MissionData.ItemMaterialList[17 + k, 0]);
        foreach (int[,] list in new[] { MissionData.NPCNormalItemDropData_0, MissionData.NPCNormalItemDropData_1, MissionData.NPCNormalItemDropData_2 })
            for (int i = 0; i < list.GetLength(0); i++)
                Assert.True(list[i, 0] == 100 || list[i, 0] < 60);
        for (int r = 0; r < ItemData.DeveropItemDatas.GetLength(0); r++)
            for (int c = 2; c <= 6; c++) Assert.InRange(ItemData.DeveropItemDatas[r, c], -1, 59);
        Assert.True(NPCData.NPCBaseDatas.GetLength(0) >= 141);
        for (int n = 0; n < NPCData.NPCBaseDatas.GetLength(0); n++)
        {
            Assert.InRange(NPCData.NPCBaseDatas[n, 15], 0, EventData.NPCTalkDatas0Jp.GetLength(0) - 1);
            Assert.InRange(NPCData.NPCBaseDatas[n, 8], 0, 6);
            Assert.InRange(NPCData.NPCBaseDatas[n, 6], -1, ItemData.EquipeEnableItemDatas.GetLength(0) - 1);
        }
    }
}
