/*
 * Checks EnemyDataBuilder against the static tables by setting GlobalParam fields directly and
 * calling the builders, with no battle scene. Mission resets the fields BuildNPCState reads, so
 * each case starts as a plain, unranked, unswapped mission; tests then set only what the case
 * needs. BuildNPCState takes the current opponent from tmpNPCNum at enemyKillCount, and consumes a
 * pending swap, so the order of set-then-build calls matters.
 */
using UnityEngine;
using Xunit;

/// <summary>EnemyDataBuilder: the opponent of each mission, what it carries, and the swap.</summary>
public class EnemyTests
{
    /// <summary>
    /// In this class, -1 in rankerBattleRank and in swichNPCData[0] means no ranked fight and no
    /// pending swap; the swap test asserts the -1 comes back once a swap is used.
    /// </summary>
    static void Mission(int m)
    {
        GlobalParam.missionID = m;
        GlobalParam.battleCount = 0;
        GlobalParam.enemyKillCount = 0;
        GlobalParam.rankerBattleRank = -1;
        GlobalParam.NPCSwichFlg = false;
        GlobalParam.ExtraDungeonFlg = false;
        GlobalParam.ExtraBossFlg = false;
        GlobalParam.swichNPCData[0] = -1;
    }

    [Fact]
    public void EveryMissionBuildsAnArmedOpponentWithReadableItems()
    {
        Play.Start();
        // Missions 0 to 14 are each built from a fresh reset.
        for (int m = 0; m < 15; m++)
        {
            Mission(m);
            EnemyDataBuilder.BuildNPCState();
            Assert.InRange(GlobalParam.enemyNum, 1, 4);
            // tmpNPCNum holds one table row per enemy, and its first entry is the opponent being
            // fought.
            Assert.Equal(GlobalParam.enemyNum, GlobalParam.tmpNPCNum.Length);
            Assert.Equal(EnemyDataBuilder.npcID, GlobalParam.tmpNPCNum[0]);
            foreach (int n in GlobalParam.tmpNPCNum) Assert.InRange(n, 0, NPCData.NPCBaseDatas.GetLength(0) - 1);
            Assert.InRange(GlobalParam.weaponObjID[1], 0, ItemData.ItemDatas.GetLength(0) - 1);
            // The weapon's table column 17 must be 0. A shield is either absent (-1) or has 2 in
            // that column.
            Assert.Equal(0, ItemData.ItemDatas[GlobalParam.weaponObjID[1], 17]);
            Assert.True(GlobalParam.shealdObjID[1] == -1 || ItemData.ItemDatas[GlobalParam.shealdObjID[1], 17] == 2);
            Assert.NotEqual(2, ParkData.RageSkillDatas[GlobalParam.rageSkillID[1], 0]);
            Assert.True(GlobalParam.maxHP[1] > 0 && GlobalParam.maxRage[1] > 0 && GlobalParam.ATK[1] > 0);
            Assert.InRange(EnemyDataBuilder.levelHosei, 0, 6);
            // Worn weapon first, gold last.
            List<ItemDataList> items = GetState.NPCHaveItemDataList;
            Assert.Equal(GlobalParam.weaponObjID[1], items[0].ID);
            // For every mission the list ends with an entry whose ID is -1 and whose ATK is 10000.
            Assert.Equal((-1, 10000), (items.Last().ID, items.Last().ATK));
            Assert.True(GlobalParam.NPCTmphaveGold > 0);
            Assert.StartsWith("Lv." + EnemyDataBuilder.tmpNPCLevel, GlobalParam.NPCName);
        }
    }

    [Fact]
    public void TheRankedBossAndTheNextWaitingEnemyStepUp()
    {
        Play.Start();
        Mission(3);
        GlobalParam.rankerBattleRank = 11;
        EnemyDataBuilder.BuildNPCState();
        // Rank 11 takes its NPC, level and name from row 11 of the ranker tables.
        Assert.Equal(NPCData.RankerDatas[11, 0], EnemyDataBuilder.npcID);
        Assert.Equal(NPCData.RankerDatas[11, 1], EnemyDataBuilder.tmpNPCLevel);
        Assert.Equal(NPCData.RankerName[11], GlobalParam.NPCName);

        GlobalParam.rankerBattleRank = -1;
        GlobalParam.tmpNPCNum = new[] { 130, 125 };
        GlobalParam.enemyNum = 2;
        // One enemy is already killed, so the second entry (125) becomes the opponent, and
        // enemyNum stays 2.
        GlobalParam.enemyKillCount = 1;
        EnemyDataBuilder.BuildNPCState();
        Assert.Equal(125, EnemyDataBuilder.npcID);
        Assert.Equal(2, GlobalParam.enemyNum);
    }

    [Fact]
    public void ASwapKeepsTheNewOpponentAndTheOldOneComesBackAsHeWas()
    {
        Play.Start();
        Mission(0);
        // The swap put npc 128 in, and moved 106 with his level, gold and items to slot 1.
        GlobalParam.tmpNPCNum = new[] { 128, 106 };
        GlobalParam.enemyNum = 2;
        EnemyDataBuilder.npcID = 128;
        GlobalParam.NPCSwichFlg = true;
        // The fields read back below are: [0] NPC 106, [1] level 7, [3] gold 55 and [4] level
        // adjustment 2.
        GlobalParam.swichNPCData = new[] { 106, 7, 1, 55, 2 };
        GlobalParam.swichNPCName = "Lv.7 盗贼";
        // The item record saved for the swapped-out enemy. After he returns, his weapon and his
        // only carried item are both ID 3.
        PlayerPrefs.SetString("TmpNPCSwichData0", "3:20:0:5:0:2:-1:-1:-1:-1:-1:-1:1:0:12:0:1:");
        // The first build keeps the incoming 128 and clears the swap flag.
        EnemyDataBuilder.BuildNPCState();
        Assert.Equal(128, EnemyDataBuilder.npcID);
        Assert.False(GlobalParam.NPCSwichFlg);

        GlobalParam.enemyKillCount = 1;
        // After one kill, slot 1 brings 106 back with the saved level, adjustment, gold, name and
        // items, and the pending swap is consumed.
        EnemyDataBuilder.BuildNPCState();
        Assert.Equal(106, EnemyDataBuilder.npcID);
        Assert.Equal((7, 2, 55, "Lv.7 盗贼"), (EnemyDataBuilder.tmpNPCLevel, EnemyDataBuilder.levelHosei, GlobalParam.NPCTmphaveGold, GlobalParam.NPCName));
        Assert.Equal(3, GlobalParam.weaponObjID[1]);
        Assert.Equal(3, GetState.NPCHaveItemDataList.Single().ID);
        Assert.Equal(-1, GlobalParam.swichNPCData[0]);
    }

    [Fact]
    public void AChestAndTheMerchantFillTheCarriedItems()
    {
        Play.Start();
        Mission(2);
        EnemyDataBuilder.BuildTorejyarItem();
        Assert.Equal((-1, 10000), (GetState.NPCHaveItemDataList.Last().ID, GetState.NPCHaveItemDataList.Last().ATK));
        Assert.True(GlobalParam.NPCTmphaveGold > 0);
        // Building the merchant names the NPC with the merchant string. His list holds an ID -1
        // entry with ATK 44 and at least one real item.
        EnemyDataBuilder.GetNPCItem(1);
        GetState.GetNPCItemData();
        Assert.Equal("商人", GlobalParam.NPCName);
        Assert.Contains(GetState.NPCHaveItemDataList, i => i.ID == -1 && i.ATK == 44);
        Assert.Contains(GetState.NPCHaveItemDataList, i => i.ID >= 0);
    }
}
