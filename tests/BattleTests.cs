/*
 * Checks each stage of a single battle by driving it through the Play helpers and reading shown
 * texts, GlobalParam and PlayerPrefs. Play.ToBattle lands on the encounter panel at step EVENT.
 * Buttons 0 to 3 there are trade, leave, look at items and assault, and Assault() takes the last
 * of these to the command panel at step BATTLE. Timed parts such as the ring and the guard are
 * stepped with 0.0333 s waits until a flag or a sprite scale marks the moment.
 */
using UnityEngine;
using Xunit;

/// <summary>A battle from the encounter to the rage special: the encounter, trade, leaving, looking at the
/// opponent's items, the assault and the swap, the ring and its ranks, guarding, bleeding and rage.</summary>
public class BattleTests
{

    /// <summary>
    /// The one BattleActionControoler in the scene; Single throws if there are none or several.
    /// </summary>
    static BattleActionControoler Action { get { return (BattleActionControoler)EngineLoop.SceneComponents(typeof(BattleActionControoler)).Single(); } }

    /// <summary>No first strike (ability 34), so an assault always reaches the command panel.</summary>
    static readonly string NoFirstStrike = Play.Charm(34, 40);

    /// <summary>Assault, stand-by, then the command panel.</summary>
    static List<string> Assault()
    {
        return Play.Then("ButtonContooler.Button 3", "wait 4", "show");
    }

    /// <summary>
    /// Maps counterType 0 to 3 onto the swipe the guard expects: 0 left, 1 right, 2 down, 3 up.
    /// </summary>
    static string Swipe(int counterType) { return "swipe " + new[] { "left", "right", "down", "up" }[counterType]; }

    [Fact]
    public void TheBattleIsBuiltWithBothUnitsAndTheEncounterIsAnnounced()
    {
        var shown = Play.ToBattle();
        // ToBattle's own output carries the scene-load line.
        Assert.Contains("[scene] Battle", shown);
        shown = Play.Then("show");
        Assert.Equal("Lv.1 ", Play.Text(shown, "BattleView/PlayerName"));
        Assert.Equal(GlobalParam.NPCName, Play.Text(shown, "BattleView/NPCName"));
        Assert.Equal(GlobalParam.NPCName + "出现了", Play.Text(shown, "BattleView/arrartWindow"));
        // Both fighters start at full HP.
        Assert.Equal((GlobalParam.maxHP[0], GlobalParam.maxHP[1]), (GlobalParam.nowHP[0], GlobalParam.nowHP[1]));
        Assert.Equal(GlobalParam.maxHP[1].ToString(), Play.Text(shown, "BattleView/HPtext1"));
        Assert.Equal(new[] { "进行交易", "离去", GlobalParam.NPCName + "的\\n物品，查看", "袭击" },
            Enumerable.Range(0, 4).Select(i => Play.Text(shown, "ButtonContooler/buttonObj/choiceButton" + i)));
        // The step stays EVENT until a choice is made.
        Assert.Equal(GlobalParam.STEP.EVENT, GlobalParam.nowStep);
        // The opponent carries a weapon (an id that is not negative).
        Assert.True(GlobalParam.weaponObjID[1] >= 0);
        Play.NoException();
    }

    [Fact]
    public void AWillingOpponentSellsFromHisItemsButNotWhatHeWears()
    {
        // With this charm the trade button opens the opponent's goods.
        Play.ToBattle(charm: Play.Charm(18, 60));
        var shown = Play.Then("ButtonContooler.Button 0", "wait 1.1", "show");
        Assert.Equal(GlobalParam.NPCName + "的持有物", Play.Text(shown, "itemWindowControoler/titleText"));
        shown = Play.Then("ItemIcon#0.Butto", "show");
        // Item 0 is what he wears, and it reads 非卖品 (not for sale).
        Assert.Equal("非卖品", Play.Text(shown, "itemWindowControoler/itemPlate0/buttonObj/buttonLabel"));
        // Picks the second-to-last entry of his item list, which the test expects to be for sale.
        int last = GetState.NPCHaveItemDataList.Count - 2;
        shown = Play.Then("ItemIcon#" + last + ".Butto", "show");
        string label = shown.Last(l => l.Contains("/buttonLabel: "));
        Assert.EndsWith("G\\n购买", label);
        // Takes the number between ": " and the first G; a label ending in ": 120G\n购买" gives 120.
        int price = int.Parse(label.Substring(label.IndexOf(": ") + 2).Split('G')[0]);
        int gold = GlobalParam.NPCTmphaveGold;
        Play.Then("ItemPlate#0.ChoiceButton");
        // Buying moves the price from the player's 300 gold to the opponent and brings the
        // player's item count to 2.
        Assert.Equal(300 - price, PlayerPrefs.GetInt("HaveGold"));
        Assert.Equal(gold + price, GlobalParam.NPCTmphaveGold);
        Assert.Equal(2, GlobalParam.itemHaveNum);
        // Closing the window returns to the encounter panel, with trade still on offer.
        Assert.Contains("ButtonContooler/buttonObj/choiceButton0: 进行交易", Play.Then("UIControoler.CloseItemWindow", "show"));
    }

    [Fact]
    public void ALuckyPlayerLeavesAndTheOpponentWalksOff()
    {
        Play.ToHome();
        // 99 in PlayerParam3_0 is the luck the test name speaks of.
        PlayerPrefs.SetInt("PlayerParam3_0", 99);
        // Presses the settings window's language button, then CloseLogionButton, before setting
        // out.
        Play.Then("HomeControoler.OpenSettingWindow", "SettingWindow.JapaneseButton", "wait 1.2", "HomeControoler.CloseLogionButton");
        Play.ToMission();
        // Six NextButton presses page through the tutorial shown on the first mission.
        for (int i = 0; i < 6; i++) Play.Then("TyutorealControoler.NextButton");
        // Button 1 leaves, and the end-screen choices follow.
        var shown = Play.Then("wait 1.1", "ButtonContooler.Button 1", "wait 1.1", "show");
        Assert.Equal(("继续探索", "返回王都"), (Play.Text(shown, "ButtonContooler/buttonObj/choiceButton0"), Play.Text(shown, "ButtonContooler/buttonObj/choiceButton3")));
        Play.Then("wait 4");
        // 4 s later the opponent's object is hidden: he has walked off.
        Assert.False(((SettingManerger)EngineLoop.SceneComponents(typeof(SettingManerger)).Single()).NPCObj[0].activeSelf);
    }

    [Fact]
    public void LookingAtTheOpponentsItemsShowsThemWithoutATakeButton()
    {
        Play.ToBattle();
        var shown = Play.Then("ButtonContooler.Button 2", "show");
        Assert.Equal(GlobalParam.NPCName + "的持有物", Play.Text(shown, "itemWindowControoler/titleText"));
        Assert.True(GlobalParam.windowOpenFlg[0]);
        // When only looking, the window has neither a take button nor a buy button on the plate.
        Assert.Null(Play.Text(shown, "itemWindowControoler/ItemGetButton"));
        shown = Play.Then("ItemIcon#0.Butto", "show");
        Assert.StartsWith("Lv.", Play.Text(shown, "itemWindowControoler/itemPlate0/itemNameLabel"));
        Assert.Null(Play.Text(shown, "itemWindowControoler/itemPlate0/buttonObj/buttonLabel"));
        // While it is open the choices are ignored.
        Play.Then("ButtonContooler.Button 3", "wait 1.5");
        Assert.Equal(GlobalParam.STEP.EVENT, GlobalParam.nowStep);
        Play.Then("UIControoler.CloseItemWindow");
        Assert.False(GlobalParam.windowOpenFlg[0]);
    }

    [Fact]
    public void AnAssaultStandsByThenOffersTheCommands()
    {
        Play.ToBattle(charm: NoFirstStrike);
        var shown = Play.Then("ButtonContooler.Button 3", "wait 0.1", "show");
        Assert.Equal(EventData.NPCTalkDatas0Jp[NPCData.NPCBaseDatas[EnemyDataBuilder.npcID, 15], 3].Replace("\n", "\\n"), Play.Text(shown, "TalkControoler/textWindow/text"));
        Play.Then("wait 1");
        Assert.Equal(GlobalParam.STEP.BATTLESTANDBY, GlobalParam.nowStep);
        shown = Play.Then("wait 3", "show");
        Assert.Equal(GlobalParam.STEP.BATTLE, GlobalParam.nowStep);
        Assert.Equal(new[] { "攻击", "逃走", GlobalParam.NPCName + "的\\n物品，查看" },
            Enumerable.Range(0, 3).Select(i => Play.Text(shown, "ButtonContooler/buttonObj/choiceButton" + i)));
    }

    [Fact]
    public void AFirstStrikeLeftFromTheLastBattleSkipsTheEncounter()
    {
        Play.ReadyForBattle(charm: NoFirstStrike);
        // As after sparing the last enemy of a battle.
        GlobalParam.enemyFarstAttackFlg = true;
        Play.ToMission();
        var shown = Play.Then("wait 1", "show");
        Assert.Equal(EventData.NPCTalkDatas0Jp[NPCData.NPCBaseDatas[EnemyDataBuilder.npcID, 15], 4].Replace("\n", "\\n"), Play.Text(shown, "TalkControoler/textWindow/text"));
        // No slot 3 button: the encounter panel is skipped.
        Assert.Null(Play.Text(shown, "ButtonContooler/buttonObj/choiceButton3"));
        Play.Until(() => GlobalParam.nowStep == GlobalParam.STEP.BATTLE, 4);
    }

    [Fact]
    public void ANonFighterIsSwappedForTheLastFighterWaiting()
    {
        // With this seed the opponent on the road is a bystander who doesn't fight, and a bandit waits behind.
        Play.Seed = 4;
        try { Play.ToBattle(charm: NoFirstStrike); }
        finally { Play.Seed = 1; }
        // Confirms the seed gave NPC 105 with column 20 of his base data at 0, the bystander case.
        Assert.Equal((105, 0), (EnemyDataBuilder.npcID, NPCData.NPCBaseDatas[105, 20]));
        int fighter = GlobalParam.tmpNPCNum[1];
        Play.Then("ButtonContooler.Button 3", "wait 1.1");
        // The swap is under way 1.1 s after the assault.
        Assert.True(GlobalParam.NPCSwichFlg);
        Play.Then("wait 0.1");
        // 0.1 s later the fighter is in front, and 105 has taken his place in line, also stored in
        // swichNPCData[0].
        Assert.Equal((fighter, 105, 105), (EnemyDataBuilder.npcID, GlobalParam.tmpNPCNum[1], GlobalParam.swichNPCData[0]));
        Play.Then("wait 3");
        Assert.False(GlobalParam.NPCSwichFlg);
        Assert.Equal(fighter, EnemyDataBuilder.npcID);
        // The new opponent enters at full HP before the command panel follows.
        Assert.Equal(GlobalParam.maxHP[1], GlobalParam.nowHP[1]);
        Play.Until(() => GlobalParam.nowStep == GlobalParam.STEP.BATTLE, 4);
        Play.NoException();
    }

    [Fact]
    public void ATapInsideTheRingRanksTheHitAndDamagesTheEnemy()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Assault();
        int hp = GlobalParam.nowHP[1];
        Play.TapOnTarget();
        var shown = Play.Then("wait 0.1", "show");
        // A tap on the target ranks EXCELLENT.
        Assert.Equal("EXCELLENT", Play.Text(shown, "BattleView/textPlate/rankText"));
        Play.Then("wait 0.8");
        Assert.True(GlobalParam.nowHP[1] < hp);
        // A hit raises both rages.
        Assert.True(GlobalParam.nowRage[1] > 0 && GlobalParam.nowRage[0] > 0);
        // A tap late in the ring is a worse rank.
        Play.Then("wait 0.1");
        var a = Action;
        // Lets the ring run until the target sprite is at least 0.07 larger than the player's
        // ring, for up to 30 frames; a tap then ranks BAD.
        for (int i = 0; i < 30 && a.targetSprite.transform.localScale.x - a.playerTargetSprite.transform.localScale.x < 0.07f; i++) Play.Then("wait 0.0333");
        Assert.Equal("BAD", Play.Text(Play.Then("tap", "show"), "BattleView/textPlate/rankText"));
        // Two hits count a combo; when the next ring is missed the count blinks and stays up.
        var view = (BattleView)EngineLoop.SceneComponents(typeof(BattleView)).Single();
        Play.Until(() => view.hitTextPlate.gameObject.activeSelf, 2);
        // The two hits above make the combo count 2.
        Assert.Equal("2 HITS!", view.hitText.text);
        Play.Until(() => !view.hitText.gameObject.activeSelf, 4);
        Play.Then("wait 1.2");
        Assert.True(view.hitTextPlate.gameObject.activeSelf && view.hitText.gameObject.activeSelf);
    }

    [Fact]
    public void AnEarlyTapMissesAndNoTapTimesOutIntoTheEnemysTurn()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Assault();
        // A tap 0.4 s into the attack comes before the ring and misses.
        var shown = Play.Then("ButtonContooler.Button 0", "wait 0.4", "tap", "show");
        Assert.Equal("MISS", Play.Text(shown, "BattleView/textPlate/battleViewText0"));
        Play.Then("wait 5");
        Assert.Contains("ButtonContooler/buttonObj/choiceButton0: 攻击", Play.Then("show"));
        // No tap: the ring runs out and the enemy attacks.
        int hp = GlobalParam.nowHP[0];
        // Two 3 s waits without a tap let the ring time out, and the enemy's turn deals damage.
        Play.Then("ButtonContooler.Button 0", "wait 3", "wait 3");
        Assert.True(GlobalParam.nowHP[0] < hp);
    }

    [Fact]
    public void ASwipeInTheGuideDirectionGuardsAndTheWrongOneTakesTheHit()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Assault();
        Play.Then("ButtonContooler.Button 0", "wait 0.4", "tap");
        var a = Action;
        // Waits up to 120 frames of 0.0333 s (about 4 s) for the enemy's attack to call for a
        // guard.
        for (int i = 0; i < 120 && !GlobalParam.counterActionFlg; i++) Play.Then("wait 0.0333");
        Assert.True(GlobalParam.counterActionFlg);
        int hp = GlobalParam.nowHP[0];
        var shown = Play.Then(Swipe(GlobalParam.counterType), "wait 0.6", "show");
        Assert.Contains(Play.Text(shown, "BattleView/textPlate/battleViewText0"), new[] { "GUARD", "JUST GUARD" });
        // Damage taken while guarding, the bound for the unguarded hit below.
        int guarded = hp - GlobalParam.nowHP[0];
        Play.Then("wait 3");
        Assert.Contains("ButtonContooler/buttonObj/choiceButton0: 攻击", Play.Then("show"));
        hp = GlobalParam.nowHP[0];
        Play.Then("ButtonContooler.Button 0", "wait 0.4", "tap");
        for (int i = 0; i < 120 && !GlobalParam.counterActionFlg; i++) Play.Then("wait 0.0333");
        // (counterType + 1) % 4 always differs from the guide; for example 3 (up) wraps to 0
        // (left).
        Play.Then(Swipe((GlobalParam.counterType + 1) % 4), "wait 0.6");
        Assert.False(GlobalParam.counterActionFlg);
        // The wrong swipe ends the guard, and the hit costs more than the guarded one.
        Assert.True(hp - GlobalParam.nowHP[0] > guarded);
    }

    [Fact]
    public void ABleedingPlayerLosesATenthOfHisHpAfterTheAnnouncement()
    {
        Play.ToHome();
        // Set at home before the mission, so the battle starts with the player bleeding.
        GlobalParam.bloodFlg[0] = true;
        PlayerPrefs.SetString("GetLoginBunasTime", DateTime.Now.Ticks.ToString());
        // Marks tutorials 2 to 5 as read so none of them interrupts the battle.
        for (int n = 2; n <= 5; n++) PlayerPrefs.SetInt("TrainingTyutorealFlg" + n, 1);
        Play.ToMission();
        int max = GlobalParam.maxHP[0];
        Assert.Equal(max, GlobalParam.nowHP[0]);
        Play.Then("wait 1.3");
        // A tenth by integer division: with max 57, 57 / 10 = 5 and HP drops to 52.
        Assert.Equal(max - max / 10, GlobalParam.nowHP[0]);
    }

    [Fact]
    public void EachRageSkillTypeHasItsEffect()
    {
        // Weapons with a heal (0), a provoke (3), a defence buff (6) and an attack buff (9); a
        // provoke takes the enemy's rage down to 0 at the least.
        foreach ((int skill, int rage) in new[] { (0, 50), (3, 50), (3, 1), (6, 50), (9, 50) })
        {
            // Only the skill field of the weapon record changes between cases.
            Play.ToBattle(charm: NoFirstStrike, weapon: "0:12:0:6:0:1:-1:-1:-1:-1:-1:-1:0:0:" + skill + ":0:1:");
            Play.Then("ButtonContooler.Button 3", "wait 4");
            GlobalParam.nowHP[0] = 10;
            GlobalParam.nowRage[1] = rage;
            // Full rage lets DorageButton start the special.
            GlobalParam.nowRage[0] = GlobalParam.maxRage[0];
            Play.Then("BattleActionControoler.DorageButton", "wait 4");
            int num = GetState.GetRageSkillNum(skill, 1, 0);
            switch (skill)
            {
                // Heal example: max 200 and num 25 give 10 + 200 * 25 / 100 = 60.
                case 0: Assert.Equal(10 + GlobalParam.maxHP[0] * num / 100, GlobalParam.nowHP[0]); break;
                // Provoke takes maxRage * num / 100 from the enemy, and Math.Max stops at 0, which
                // the (3, 1) case checks.
                case 3: Assert.Equal(Math.Max(0, rage - GlobalParam.maxRage[0] * num / 100), GlobalParam.nowRage[1]); break;
                // Buffs store the amount in column 0 and RageSkillDatas column 4 in column 1.
                case 6: Assert.Equal((num, ParkData.RageSkillDatas[skill, 4]), (GlobalParam.DEFUP[0, 0], GlobalParam.DEFUP[0, 1])); break;
                case 9: Assert.Equal((num, ParkData.RageSkillDatas[skill, 4]), (GlobalParam.ATKUP[0, 0], GlobalParam.ATKUP[0, 1])); break;
            }
        }
    }

    [Fact]
    public void AFullRageRunsThePlayersSpecial()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Assault();
        int hp = GlobalParam.nowHP[1];
        GlobalParam.nowRage[0] = GlobalParam.maxRage[0];
        Play.Then("BattleActionControoler.DorageButton", "wait 0.1");
        // 0.1 s after the button the step is RAGE; 0.6 s later it is DORAGE with the player's rage
        // spent.
        Assert.Equal(GlobalParam.STEP.RAGE, GlobalParam.nowStep);
        Play.Then("wait 0.6");
        Assert.Equal((GlobalParam.STEP.DORAGE, 0), (GlobalParam.nowStep, GlobalParam.nowRage[0]));
        Play.Then("wait 4");
        Assert.True(GlobalParam.nowHP[1] < hp);
        Assert.Contains("ButtonContooler/buttonObj/choiceButton0: 攻击", Play.Then("show"));
        // Outside the fight the button does nothing.
        GlobalParam.nowRage[0] = GlobalParam.maxRage[0];
        // With a window flagged open, the same full rage starts nothing.
        GlobalParam.windowOpenFlg[0] = true;
        Play.Then("BattleActionControoler.DorageButton", "wait 0.1");
        Assert.Equal(GlobalParam.STEP.BATTLE, GlobalParam.nowStep);
    }
}
