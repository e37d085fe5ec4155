using UnityEngine;
using Xunit;

/// <summary>The rules the battle jobs rest on: damage, rolls, rage, bleeding, drops, escape, floors.</summary>
public class RuleTests
{
    /// <summary>
    /// Counts how many of the tries come out true.
    /// </summary>
    static int Count(int tries, Func<bool> roll) { return Enumerable.Range(0, tries).Count(_ => roll()); }

    [Fact]
    public void DamageIsAttackLessHalfTheDefenceAndARageAttackScalesIt()
    {
        Play.Start();
        // -1 means no unit is using a rage attack.
        GlobalParam.doRageUnitIndex = -1;
        // Half of 40 is 20, and 100 - 20 = 80.
        Assert.Equal(100 - 20, GetState.GetDamage(100, 40, 0));
        GlobalParam.rageSkillID[0] = 13;
        GlobalParam.rageSkillLevel[0] = 1;
        GlobalParam.doRageUnitIndex = 0;
        // Rage skill 13 at level 1 scales the hit to 350%: 80 * 350 / 100 = 280.
        Assert.Equal(80 * 350 / 100, GetState.GetDamage(100, 40, 0));
        // The rage belongs to the attacker only; and a heal skill does not scale hits.
        Assert.Equal(80, GetState.GetDamage(100, 40, 1));
        GlobalParam.rageSkillID[0] = 3;
        Assert.Equal(80, GetState.GetDamage(100, 40, 0));
        GlobalParam.rageSkillID[0] = 13;
        GlobalParam.rageSkillLevel[0] = 4;
        GlobalParam.unitAbrty[0, 14] = 10;
        // Level 4 adds three tenths: 350 + 105 = 455. Ability 14 at 10 adds 10%: 455 * 110 / 100 =
        // 500.
        Assert.Equal((350 + 350 * 3 / 10) * 110 / 100, GetState.GetRageSkillNum(13, 4, 0));
    }

    [Fact]
    public void CriticalsBleedingAndCombosFollowTheirOddsAndAbilities()
    {
        Play.Start();
        // About 3% of hits are critical by default.
        Assert.InRange(Count(10000, () => GetState.CliticalChance(1)), 200, 400);
        GlobalParam.unitAbrty[0, 16] = 1000;
        // Ability 16 at 1000 makes every hit critical.
        Assert.Equal(1000, Count(1000, () => GetState.CliticalChance(0)));
        // Unit 0 combos about 30% of the time and unit 2 about 7.5%.
        Assert.InRange(Count(10000, () => GetState.CheckComboAttackChance(0)), 2700, 3300);
        Assert.InRange(Count(10000, () => GetState.CheckComboAttackChance(2)), 600, 900);
        GlobalParam.bloodFlg[1] = false;
        GlobalParam.unitAbrty[0, 41] = 1000;
        // With ability 41 on the attacker, the hit always bleeds and sets the target's flag.
        Assert.True(GetState.CheckBlood(1, 0));
        Assert.True(GlobalParam.bloodFlg[1]);
        GlobalParam.unitAbrty[0, 42] = 20;
        // With ability 42 on the target, unit 0 bleeds on about 10 to 15% of unit 1's hits.
        Assert.InRange(Count(10000, () => GetState.CheckBlood(0, 1)), 1000, 1500);
        Assert.InRange(Count(10000, () => GetState.CheckBlood(0, 0)), 2200, 2800);
    }

    [Fact]
    public void EscapeMercyTradeChestAndFirstStrikeOdds()
    {
        Play.Start();
        // Escape and mercy each succeed about half the time. A gem comes about 30% of the time,
        // and so does an enemy first strike.
        Assert.InRange(Count(10000, GetState.GetEscape), 4700, 5300);
        Assert.InRange(Count(10000, GetState.CheckMarcy), 4700, 5300);
        Assert.InRange(Count(10000, GetState.GetGemChance), 2700, 3300);
        Assert.InRange(Count(10000, GetState.GetEnemyFarstAttack), 2700, 3300);
        GlobalParam.unitAbrty[0, 34] = 30;
        // Ability 34 at 30 stops every enemy first strike.
        Assert.Equal(0, Count(1000, GetState.GetEnemyFarstAttack));
        GlobalParam.unitAbrty[0, 18] = 50;
        // Ability 18 at 50 makes every trade succeed.
        Assert.Equal(1000, Count(1000, GetState.ToreadCheck));
        GlobalParam.baseParameta[0, 2] = 10;
        // Stat 2 at 10 opens about half the chests.
        Assert.InRange(Count(10000, GetState.GetOpenTorejyar), 4700, 5300);
        PlayerPrefs.SetInt("ExtraDungeonCleaerCount", 12);
        // 12 extra dungeon clears give floor 7. The floor stops at 10.
        Assert.Equal(7, GetState.GetExtraDungeonFloor());
        PlayerPrefs.SetInt("ExtraDungeonCleaerCount", 90);
        Assert.Equal(10, GetState.GetExtraDungeonFloor());
    }

    [Fact]
    public void RageGrowsWithTheShareOfHpLostAndDealt()
    {
        Play.ToBattle(charm: Play.Charm(34, 40));
        Play.Then("ButtonContooler.Button 3", "wait 4");
        int hp = GlobalParam.nowHP[1];
        Play.TapOnTarget();
        Play.Then("wait 0.75");
        int damage = hp - GlobalParam.nowHP[1];
        Assert.True(damage > 0);
        // The attacker gains 25 times the share of the target's max HP dealt, plus 2. The target
        // gains 50 times its share lost. Dealing 40 of 100 HP gives 12 and 20.
        Assert.Equal((int)(25f * damage / GlobalParam.maxHP[1]) + 2, GlobalParam.nowRage[0]);
        Assert.Equal((int)(50f * damage / GlobalParam.maxHP[1]), GlobalParam.nowRage[1]);
    }

    [Fact]
    public void ChestsComeLessOftenAheadOfTheClearsAndNeverTwiceInARow()
    {
        Play.ToBattle();
        var battle = EngineLoop.SceneComponents(typeof(BattleControoler)).Single();
        var roll = typeof(BattleControoler).GetMethod("GetEventData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        Func<int, int, int> chests = (mission, clears) =>
        {
            GlobalParam.missionID = mission;
            PlayerPrefs.SetInt("CleaerCount", clears);
            return Count(2000, () => { GlobalParam.torejyarApearFlg = false; roll.Invoke(battle, null); return GlobalParam.eventID == 1; });
        };
        // About 15% with no clears. Mission 3 ahead of the clears gives about 5%, and mission 2
        // never gives a chest.
        Assert.InRange(chests(0, 0), 220, 380);
        Assert.InRange(chests(3, 2), 60, 150);
        Assert.Equal(0, chests(2, 0));
        Assert.InRange(chests(0, 5), 220, 380);
        GlobalParam.torejyarApearFlg = true;
        roll.Invoke(battle, null);
        Assert.Equal(0, GlobalParam.eventID);
    }

    [Fact]
    public void DropsComeFromTheMissionsListsInTheirKindAndRarity()
    {
        Play.Start();
        GlobalParam.battleCount = 0;
        var weapons = Enumerable.Range(0, 300).Select(_ => GetDoropItem.DropItemCheck(0, 0, 0, -1)).ToList();
        // Column 17 holds the kind asked for in the second argument.
        Assert.All(weapons, id => Assert.Equal(0, ItemData.ItemDatas[id, 17]));
        // Only what the first dungeon has unlocked (minimum progress 0).
        Assert.All(weapons, id => Assert.True(MissionData.NPCEquipeItemList[id, 1] <= 0));
        Assert.True(weapons.Distinct().Count() > 1);
        var shields = Enumerable.Range(0, 100).Select(_ => GetDoropItem.DropItemCheck(0, 2, 2, -1)).ToList();
        Assert.All(shields, id => Assert.Equal(2, ItemData.ItemDatas[id, 17]));
        // A rarity roll is 0 to 4, and a stronger opponent rolls higher.
        var low = Enumerable.Range(0, 4000).Select(_ => GetDoropItem.GetItemRearty(0)).ToList();
        var high = Enumerable.Range(0, 4000).Select(_ => GetDoropItem.GetItemRearty(6)).ToList();
        Assert.All(low.Concat(high), r => Assert.InRange(r, 0, 4));
        Assert.True(high.Average() > low.Average() + 1);
        // An equip list keeps to its weapon kinds: list 1 has no two-handed weapons.
        GlobalParam.weaponObjID[1] = 0;
        // Column 16 stays within 0 to 3 for this list.
        Assert.All(Enumerable.Range(0, 200).Select(_ => GetDoropItem.DropItemCheck(0, 0, 0, 1)), id => Assert.InRange(ItemData.ItemDatas[id, 16], 0, 3));
        // Later battles of the same mission draw from lists built for their own battle count.
        GlobalParam.missionID = 0;
        for (int i = 0; i < 200; i++) GetDoropNormalItem.DropNormalItemCheck(0, 0);
        GlobalParam.battleCount = 10;
        GetDoropItem.DropItemCheck(0, 0, 0, -1);
        for (int i = 0; i < 200; i++) GetDoropNormalItem.DropNormalItemCheck(0, 0);
        var weaponList = GetDoropItem.dropItemDataList0.Select(d => d.ID).ToList();
        var materialList = GetDoropNormalItem.dropMaterialDataList0.Select(d => d.ID).ToList();
        GetDoropItem.BuildList(0, 0, -1);
        GetDoropNormalItem.MaterialBuildList(0);
        // Lists rebuilt at battle count 10 equal the ones the drops were drawn from, so the cached
        // lists follow the current battle count.
        Assert.Equal(GetDoropItem.dropItemDataList0.Select(d => d.ID), weaponList);
        Assert.Equal(GetDoropNormalItem.dropMaterialDataList0.Select(d => d.ID), materialList);
    }

    [Fact]
    public void TheTakeRefusesWhatTheBagCannotHold()
    {
        Play.ToBattle(charm: Play.Charm(34, 40), weapon: Play.Greatsword, setup: () =>
        {
            // Slots 2 to 18 are filled, leaving the bag one place short of full once the worn
            // items are counted.
            for (int i = 2; i < 19; i++) PlayerPrefs.SetString("ItemData" + i, "27:15:0:6:0:1:-1:-1:-1:-1:-1:-1:1:0:19:0:3:");
        });
        Play.Then("ButtonContooler.Button 3", "wait 4");
        Play.TapOnTarget();
        Play.Until(() => Play.Shown("ButtonContooler/buttonObj/choiceButton2") != null && GlobalParam.battleWinFlg, 8);
        Assert.Equal(19, GlobalParam.itemHaveNum);
        Play.Then("ButtonContooler.Button 2", "ItemIcon#0.Butto");
        Assert.Equal(1, GlobalParam.getCheckItemsCount);
        var shown = Play.Then("ItemIcon#1.Butto", "show");
        Assert.Contains("BattleView/arrartWindow: 无法再携带更多道具了", shown);
        Assert.Equal(1, GlobalParam.getCheckItemsCount);
        // Gold is taken whatever the bag holds.
        int last = GetState.NPCHaveItemDataList.Count - 1;
        Play.Then("ItemIcon#" + last + ".Butto");
        // Gold is ticked even with the bag full.
        Assert.Equal(1, GlobalParam.getCheckItems[last]);
        // Select-all ticks nothing past the limit, and pressed again it unticks everything.
        Play.Then("itemWindowControoler.AllItemCheck", "itemWindowControoler.AllItemCheck");
        // The second press unticks everything, gold included.
        Assert.Equal(0, GlobalParam.getCheckItemsCount);
        Assert.All(GlobalParam.getCheckItems, t => Assert.Equal(0, t));
    }
}
