/*
 * Drives whole battles through the Play helpers and checks how each one ends, reading texts from
 * the lines a "show" command returns and state from GlobalParam and PlayerPrefs. Play.ToBattle, or
 * ReadyForBattle with ToMission, sets the scene up; Play.Then feeds presses, taps and waits in
 * order; Play.Until polls until a condition holds. WinAll enters a battle and assaults, WinRoom
 * beats every opponent in line, and Hit lands one tapped blow and waits for the end screen. Tests
 * that change Play.Seed restore it to 1 in a finally block, so the static seed does not leak into
 * later tests.
 */
using UnityEngine;
using Xunit;

/// <summary>How a battle ends and what follows: winning, loot, losing and its video or share, escape and mercy,
/// chests, items in battle, the bandit boss, the extra dungeon and the battle tutorials.</summary>
public class BattleEndTests
{

    /// <summary>
    /// Gives the text of choice button slot 0 to 3 from a show listing, or null when that button is
    /// hidden, as the chest test relies on.
    /// </summary>
    static string Choice(List<string> shown, int slot) { return Play.Text(shown, "ButtonContooler/buttonObj/choiceButton" + slot); }

    /// <summary>
    /// Ability 34 removes the enemy's first strike, so an assault leads to the command panel.
    /// </summary>
    static readonly string NoFirstStrike = Play.Charm(34, 40);

    /// <summary>From the command panel: attack and tap as the ring enters the target.</summary>
    static List<string> Hit()
    {
        Play.TapOnTarget();
        // Both conditions are needed because the caller reads the end-screen choices next, and
        // they must already be on screen.
        Play.Until(() => GlobalParam.nowStep == GlobalParam.STEP.BATTLEEND && Play.Shown("ButtonContooler/buttonObj/choiceButton0") != null);
        return Play.Then("show");
    }

    /// <summary>Fights every opponent of the battle with a one-hit weapon; returns the last screen.</summary>
    static List<string> WinAll()
    {
        Play.ToBattle(charm: NoFirstStrike, weapon: Play.Greatsword);
        // Button 3 on the encounter panel is the assault; 4 s covers the stand-by before the
        // command panel.
        Play.Then("ButtonContooler.Button 3", "wait 4");
        return WinRoom();
    }

    /// <summary>From the command panel, beats this opponent and every one waiting in line.</summary>
    static List<string> WinRoom()
    {
        var shown = Hit();
        // Choice 0 reads 与下一个对手战斗 (fight the next opponent) while someone still waits in line;
        // after the last one it offers something else and the loop stops.
        while (Choice(shown, 0) == "与下一个对手战斗")
        {
            Play.Then("ButtonContooler.Button 0");
            // The BATTLE step alone is not enough: the next Hit needs the attack command (攻击)
            // already shown on button 0.
            Play.Until(() => GlobalParam.nowStep == GlobalParam.STEP.BATTLE && Play.Shown("ButtonContooler/buttonObj/choiceButton0") == "攻击");
            shown = Hit();
        }
        return shown;
    }

    [Fact]
    public void WinningEveryFightOffersLootAndTheWayOn()
    {
        var shown = WinAll();
        Assert.True(GlobalParam.battleWinFlg);
        // enemyKillCount reaching enemyNum shows that every opponent in the line fell, not only
        // the first.
        Assert.Equal(GlobalParam.enemyNum, GlobalParam.enemyKillCount);
        Assert.Equal(("继续探索", "返回王都"), (Choice(shown, 0), Choice(shown, 3)));
        // A win leaves BattleLoseFlg at 0, the flag the loss tests see set to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("BattleLoseFlg"));
        // Loot: tick all and take; the gold entry pays the opponent's gold.
        int gold = GlobalParam.NPCTmphaveGold;
        // Button 2 on the win screen opens the loot window.
        shown = Play.Then("ButtonContooler.Button 2", "show");
        Assert.Equal("夺取\\n已打钩的道具", Play.Text(shown, "itemWindowControoler/ItemGetButton"));
        Play.Then("itemWindowControoler.AllItemCheck", "itemWindowControoler.ItemWindowActionButton");
        // 300 is the gold held on entering, the same base the purchase test in BattleTests uses;
        // with 120 held by the opponent the total would be 420.
        Assert.Equal(300 + gold, PlayerPrefs.GetInt("HaveGold"));
        Assert.True(GlobalParam.itemHaveNum > 2);
        // Taking the loot also moves GiftMissonProgress0 up.
        Assert.True(PlayerPrefs.GetInt("GiftMissonProgress0") > 0);
    }

    [Fact]
    public void TheNextOpponentIsTheOneWaitingInLine()
    {
        Play.ToBattle(charm: NoFirstStrike, weapon: Play.Greatsword);
        Play.Then("ButtonContooler.Button 3", "wait 4");
        Assert.True(GlobalParam.enemyNum > 1);
        // tmpNPCNum holds the line of opponents. Index 1 is read before the first one falls, since
        // it is the one fought next.
        int next = GlobalParam.tmpNPCNum[1];
        var shown = Hit();
        Assert.Equal("与下一个对手战斗", Choice(shown, 0));
        Play.Then("ButtonContooler.Button 0", "wait 1");
        // After the button, the enemy builder has loaded that id and his HP is back to full.
        Assert.Equal(next, EnemyDataBuilder.npcID);
        Assert.Equal(GlobalParam.maxHP[1], GlobalParam.nowHP[1]);
        Play.Until(() => GlobalParam.nowStep == GlobalParam.STEP.BATTLE, 6);
    }

    [Fact]
    public void LosingSetsThePenaltyAndTheVideoTakesItBack()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Play.Then("ButtonContooler.Button 3", "wait 4");
        Play.LoseFight();
        var shown = Play.Then("show");
        Assert.False(GlobalParam.battleWinFlg);
        // A loss sets BattleLoseFlg to 1. It offers home in slot 0 and an ad video in slot 3 to
        // win the items back.
        Assert.Equal(1, PlayerPrefs.GetInt("BattleLoseFlg"));
        Assert.Equal("返回王都", Choice(shown, 0));
        Assert.Equal("观看广告视频\\n可以取回道具", Choice(shown, 3));
        (int, int) kept = (PlayerPrefs.GetInt("HaveGold"), GlobalParam.itemHaveNum);
        // Button 3 now plays the video; 2.5 s lets it finish and post its message.
        shown = Play.Then("ButtonContooler.Button 3", "wait 2.5", "show");
        Assert.Equal(0, PlayerPrefs.GetInt("BattleLoseFlg"));
        Assert.Equal("失去的金币和道具又飞回来了！", Play.Text(shown, "BattleView/arrartWindow"));
        Assert.Contains("[scene] Home", Play.Then("ButtonContooler.Button 0", "wait 1.2"));
        Assert.Equal(kept, (PlayerPrefs.GetInt("HaveGold"), GlobalParam.itemHaveNum));
    }

    [Fact]
    public void TheGameOverShareAlsoTakesThePenaltyBack()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Play.Then("ButtonContooler.Button 3", "wait 4");
        Play.LoseFight();
        var shown = Play.Then("ShearButtonScript.ShearButton", "wait 1.5");
        // The share captures the screen and then sends image.png with the share text; both appear
        // among the returned lines.
        Assert.Contains(shown, l => l.StartsWith("[CaptureScreenshot] "));
        Assert.Contains(shown, l => l.Contains("image.png: 正在游玩SHADOW OF ROGUE"));
        // Like the video, sharing clears BattleLoseFlg, and it stores GetBattleShearButtonTime.
        Assert.Equal(0, PlayerPrefs.GetInt("BattleLoseFlg"));
        Assert.True(PlayerPrefs.HasKey("GetBattleShearButtonTime"));
    }

    [Fact]
    public void AfterALossTheWayLeadsBackHome()
    {
        Play.ToBattle(charm: NoFirstStrike);
        Play.Then("ButtonContooler.Button 3", "wait 4");
        Play.LoseFight();
        Assert.Contains("[scene] Home", Play.Then("ButtonContooler.Button 0", "wait 1.2"));
        // Going home after a loss resets battleCount to 0.
        Assert.Equal(0, GlobalParam.battleCount);
    }

    [Fact]
    public void EscapingSucceedsOrTheEnemyStrikes()
    {
        // The extra pair 17, 100 makes the escape succeed; the pair 17, -100 below makes it fail.
        Play.ToBattle(charm: Play.Charm(34, 40, 17, 100));
        Play.Then("ButtonContooler.Button 3", "wait 4");
        // Button 1 on the command panel is escape.
        var shown = Play.Then("ButtonContooler.Button 1", "show");
        Assert.Equal("逃跑成功", Play.Text(shown, "BattleView/arrartWindow"));
        shown = Play.Then("wait 3", "show");
        Assert.Equal(("继续探索", "返回王都"), (Choice(shown, 0), Choice(shown, 3)));
        Play.ToBattle(charm: Play.Charm(34, 40, 17, -100));
        Play.Then("ButtonContooler.Button 3", "wait 4");
        // HP before the failed escape; the enemy's strike that follows must lower it.
        int hp = GlobalParam.nowHP[0];
        Assert.Equal("逃跑失败", Play.Text(Play.Then("ButtonContooler.Button 1", "show"), "BattleView/arrartWindow"));
        Play.Then("wait 4");
        Assert.True(GlobalParam.nowHP[0] < hp);
    }

    [Fact]
    public void AWeakenedEnemyCanBeLetGoOrRefuses()
    {
        // With seed 1 the mercy roll lets him go.
        Play.ToBattle(charm: NoFirstStrike);
        Play.Then("ButtonContooler.Button 3", "wait 4");
        // Bringing the opponent down to a quarter of his max HP turns the escape button into
        // letting him go.
        GlobalParam.nowHP[1] = GlobalParam.maxHP[1] / 4;
        Assert.Equal(GlobalParam.NPCName + "被你放走了", Play.Text(Play.Then("ButtonContooler.Button 1", "show"), "BattleView/arrartWindow"));
        // Letting him go advances gift mission 1, and it is counted in enemyKillCount below.
        Assert.Equal(1, PlayerPrefs.GetInt("GiftMissonProgress1"));
        Play.Then("wait 4");
        Assert.Equal(1, GlobalParam.enemyKillCount);
        // With seed 3 he refuses and the fight goes on.
        Play.Seed = 3;
        try { Play.ToBattle(charm: NoFirstStrike); }
        finally { Play.Seed = 1; }
        Play.Then("ButtonContooler.Button 3", "wait 4");
        GlobalParam.nowHP[1] = GlobalParam.maxHP[1] / 4;
        var shown = Play.Then("ButtonContooler.Button 1", "show");
        // The refusal is column 6 of the talk row picked by column 15 of the NPC's base data.
        // Newlines are escaped because show prints them as \n.
        Assert.Equal(EventData.NPCTalkDatas0Jp[NPCData.NPCBaseDatas[EnemyDataBuilder.npcID, 15], 6].Replace("\n", "\\n"), Play.Text(shown, "TalkControoler/textWindow/text"));
        Play.Then("wait 2");
        // He stays: no kill is counted and the step returns to BATTLE.
        Assert.Equal((0, GlobalParam.STEP.BATTLE), (GlobalParam.enemyKillCount, GlobalParam.nowStep));
    }

    [Fact]
    public void AChestOpensWithDexterityAndIsLooted()
    {
        // With this seed the first battle of the first dungeon is a chest.
        Play.Seed = 9;
        // 99 in PlayerParam2_0 is the dexterity the test name refers to, so the lock gives way.
        try { Play.ToBattle(charm: NoFirstStrike, setup: () => PlayerPrefs.SetInt("PlayerParam2_0", 99)); }
        finally { Play.Seed = 1; }
        // eventID 1 is the chest event that seed 9 produces.
        Assert.Equal(1, GlobalParam.eventID);
        var shown = Play.Then("show");
        Assert.Equal("发现了宝箱", Play.Text(shown, "BattleView/arrartWindow"));
        Assert.Equal(("继续探索", "打开宝箱", "返回王都"), (Choice(shown, 0), Choice(shown, 2), Choice(shown, 3)));
        // No master key in the bag, so its button is hidden.
        Assert.Null(Choice(shown, 1));
        // Button 2 tries the lock; the result is shown after 1.3 s.
        shown = Play.Then("ButtonContooler.Button 2", "wait 1.3", "show");
        Assert.Equal("宝箱解锁成功!", Play.Text(shown, "BattleView/arrartWindow"));
        // 0.6 s later the same button turns into looting.
        shown = Play.Then("wait 0.6", "show");
        Assert.Equal("搜刮宝箱", Choice(shown, 2));
        int gold = GlobalParam.NPCTmphaveGold;
        shown = Play.Then("ButtonContooler.Button 2", "show");
        Assert.Equal("宝箱", Play.Text(shown, "itemWindowControoler/titleText"));
        Play.Then("itemWindowControoler.AllItemCheck", "itemWindowControoler.ItemWindowActionButton");
        // Chest gold is held in NPCTmphaveGold too, so taking everything adds it to the 300 held
        // on entry.
        Assert.Equal(300 + gold, PlayerPrefs.GetInt("HaveGold"));
    }

    [Fact]
    public void AMasterKeyOpensTheChestAndIsUsedUp()
    {
        Play.Seed = 9;
        // An item record saved in slot 1 that makes the master-key choice appear.
        try { Play.ToBattle(charm: NoFirstStrike, setup: () => PlayerPrefs.SetString("ItemData1", "-1:43:0:0:0:1:0:0:0:0:0:0:3:0:0:0:0:")); }
        finally { Play.Seed = 1; }
        var shown = Play.Then("show");
        // Slot 1 is shown only with a master key in the bag.
        Assert.Equal("使用万能钥匙\\n打开宝箱", Choice(shown, 1));
        shown = Play.Then("ButtonContooler.Button 1", "wait 1.3", "show");
        Assert.Equal("宝箱解锁成功!", Play.Text(shown, "BattleView/arrartWindow"));
        // Using the key removes its ItemData1 entry entirely.
        Assert.False(PlayerPrefs.HasKey("ItemData1"));
    }

    [Fact]
    public void ContinuingCarriesHpIntoTheNextBattle()
    {
        Play.ToBattle(charm: Play.Charm(34, 40, 17, 100));
        // A sure escape (17, 100) reaches the end screen without a fight.
        Play.Then("ButtonContooler.Button 3", "wait 4", "ButtonContooler.Button 1", "wait 3");
        // A fixed 50 makes it visible whether the next battle keeps HP or refills it.
        GlobalParam.nowHP[0] = 50;
        Assert.Contains("[scene] Battle", Play.Then("ButtonContooler.Button 0", "wait 1.2"));
        // Continuing counts one battle and keeps the 50 HP.
        Assert.Equal((1, 50), (GlobalParam.battleCount, GlobalParam.nowHP[0]));
    }

    [Fact]
    public void APotionHealsAndAWeaponChangeEmptiesTheRage()
    {
        Play.ToBattle(charm: NoFirstStrike, setup: () =>
        {
            // Slot 1 holds the potion, and slot 2 holds the weapon that later shows up as
            // weaponObjID 27.
            PlayerPrefs.SetString("ItemData1", "-1:2:0:0:0:1:0:0:0:0:0:0:1:0:0:0:0:");
            PlayerPrefs.SetString("ItemData2", "27:15:0:6:0:1:-1:-1:-1:-1:-1:-1:1:0:19:0:3:");
        });
        Play.Then("ButtonContooler.Button 3", "wait 4");
        GlobalParam.nowHP[0] = 10;
        // OpenItemWindow 0 opens the bag, and icon 1 selects the potion and shows its plate text.
        var shown = Play.Then("UIControoler.OpenItemWindow 0", "ItemIcon#1.Butto", "show");
        int heal = GetState.GetItemHpRecoverNum(2, 1);
        Assert.StartsWith("回复<color=#ffee88>" + heal + "</color>点HP", Play.Text(shown, "itemWindowControoler/itemPlate2/normalItemText"));
        Play.Then("ItemPlate#0.ChoiceButton");
        // Using it adds exactly the computed heal and removes ItemData1.
        Assert.Equal(10 + heal, GlobalParam.nowHP[0]);
        Assert.False(PlayerPrefs.HasKey("ItemData1"));
        GlobalParam.nowRage[0] = 30;
        // With the potion's entry gone, icon 1 now stands for the weapon. Equipping it sets
        // weaponObjID and empties the 30 rage.
        Play.Then("ItemIcon#1.Butto", "ItemPlate#0.ChoiceButton");
        Assert.Equal((27, 0), (GlobalParam.weaponObjID[0], GlobalParam.nowRage[0]));
        Play.Then("UIControoler.CloseItemWindow");
        Assert.False(GlobalParam.windowOpenFlg[0]);
    }

    [Fact]
    public void DiscardedItemsAreGoneInBattleToo()
    {
        // Discarding is done on the encounter screen, before any assault.
        Play.ToBattle(setup: () => PlayerPrefs.SetString("ItemData1", "27:15:0:6:0:1:-1:-1:-1:-1:-1:-1:1:0:19:0:3:"));
        Play.Then("UIControoler.OpenItemWindow 0", "itemWindowControoler.RemoveModeButton", "ItemIcon#0.Butto",
            "itemWindowControoler.ItemWindowActionButton", "YesNoButtonControoler.Button1");
        Assert.False(PlayerPrefs.HasKey("ItemData1"));
    }

    [Fact]
    public void TheBanditBossComesLateInTheDungeonWithHisIntro()
    {
        // ReadyForBattle sets up without entering, so battleCount can be raised before ToMission
        // builds the battle.
        Play.ReadyForBattle();
        // Thirty battles into the dungeon, the boss is sure to appear.
        GlobalParam.battleCount = 30;
        Play.ToMission();
        // The boss rank comes from area data row 0, column 5, and the boss is ranker 14.
        Assert.Equal(MissionData.AreaSeanDatas[0, 5], GlobalParam.rankerBattleRank);
        Assert.Equal(NPCData.RankerDatas[14, 0], EnemyDataBuilder.npcID);
        var shown = Play.Then("show");
        Assert.StartsWith("目标出现率 ", Play.Text(shown, "BattleView/bossAppearRangeObj/dungeonClearLabel"));
        int rank = GlobalParam.rankerBattleRank;
        // Finds the first intro row for this rank; the intro's second line is the row after it.
        int first = Enumerable.Range(0, EventData.RankerBattleStartText.GetLength(0)).First(i => EventData.RankerBattleStartText[i, 1] == rank.ToString());
        string[] lines = { EventData.RankerBattleStartText[first, 0].Replace("\n", "\\n"), EventData.RankerBattleStartText[first + 1, 0].Replace("\n", "\\n") };
        // Waits for the first line, so the 0.2 s window below counts from its appearance.
        Play.Until(() => Play.Shown("TalkControoler/textWindow/text") == lines[0], 3);
        // A tap in the intro's first 0.2 s does not skip its first line; a later one does.
        Assert.Equal(lines[0], Play.Text(Play.Then("tap", "show"), "TalkControoler/textWindow/text"));
        Assert.Equal(lines[1], Play.Text(Play.Then("wait 0.2", "tap", "show"), "TalkControoler/textWindow/text"));
    }

    [Fact]
    public void TheExtraDungeonOpensAfterTheEndingAndCountsBattlesToItsFloorBoss()
    {
        // EndingFlg opens the extra dungeon, and a clear count of 5 starts the player on floor 5.
        Play.ReadyForBattle(NoFirstStrike, Play.Greatsword, () =>
        {
            PlayerPrefs.SetInt("EndingFlg", 1);
            PlayerPrefs.SetInt("ExtraDungeonCleaerCount", 5);
        });
        // 1.1 s lets the map window open before its extra dungeon button is pressed.
        var shown = Play.Then("HomeControoler.OpenMapWindow", "wait 1.1", "MapControoler.ExtraDungeon", "show");
        Assert.Equal("<color=#ffdd88>王室墓地</color>\\n要前去探索吗？\\n\\n推荐等级:100以上", Play.Text(shown, "YesNoButtonControoler/textObj0/text"));
        Play.Then("YesNoButtonControoler.Button1", "wait 1.2");
        Assert.True(GlobalParam.ExtraDungeonFlg);
        // The label shows floor 5 and 0 of the 6 battles towards this floor's boss.
        Assert.Equal("地下5层\\n到下层为止 0/6", Play.Text(Play.Then("show"), "BattleView/bossAppearRangeObj/dungeonClearLabel"));
        // Down there the bandits are level 60 plus the floor and their own offset; the boss ten more.
        Assert.Equal(65 + NPCData.NPCBaseDatas[EnemyDataBuilder.npcID, 1], EnemyDataBuilder.tmpNPCLevel);
        Play.Then("ButtonContooler.Button 3", "wait 4");
        Assert.Equal("继续探索", Choice(WinRoom(), 0));
        // One battle short of the floor, exploring on brings its boss with his intro.
        GlobalParam.battleCount = 5;
        Play.Then("ButtonContooler.Button 0", "wait 1.2");
        // Single also checks that exactly one BattleView is active after the reload.
        Assert.True(EngineLoop.ActiveComponents(typeof(BattleView)).Cast<BattleView>().Single().gametext[4].activeSelf);
        Assert.Equal(75 + NPCData.NPCBaseDatas[EnemyDataBuilder.npcID, 1], EnemyDataBuilder.tmpNPCLevel);
        Play.Until(() => Play.Shown("ButtonContooler/buttonObj/choiceButton0") == "攻击");
        shown = WinRoom();
        Assert.Equal(("进入下一层", "返回王都"), (Choice(shown, 0), Choice(shown, 3)));
        // Beating the floor boss raises the clear count from 5 to 6 and offers the next floor.
        Assert.Equal(6, PlayerPrefs.GetInt("ExtraDungeonCleaerCount"));
        Play.NoException();
    }

    [Fact]
    public void TheBattleTutorialsStopTheFightUntilRead()
    {
        Play.ToHome();
        PlayerPrefs.SetString("GetLoginBunasTime", DateTime.Now.Ticks.ToString());
        Play.ReloadHome();
        Play.ToMission();
        var shown = Play.Then("show");
        // The mission opens on the first page of the tutorial whose flag 5 is set below.
        Assert.Equal("为了达成复仇的目标\\n你必须要变得更强", Play.Text(shown, "TyutorealControoler/textWindow/TextLabel"));
        // Back on the first page closes it.
        Play.Then("TyutorealControoler.BackButton", "wait 1.1");
        // Closing it marks TrainingTyutorealFlg5 as read.
        Assert.Equal(1, PlayerPrefs.GetInt("TrainingTyutorealFlg5"));
        // Assault, stand-by, then the attack command; 0.2 s later the attack tutorial is up.
        Play.Then("ButtonContooler.Button 3", "wait 4", "ButtonContooler.Button 0", "wait 0.2");
        Assert.Equal("关于攻击", Play.Text(Play.Then("show"), "TyutorealControoler/textWindow/TextLabel"));
        // Closing the attack tutorial and tapping lets the fight run on until the guard tutorial
        // stops it.
        Play.Then("TyutorealControoler.BackButton", "wait 1.4", "tap");
        // Polls for up to 200 frames of 0.0333 s (about 6.7 s) until timeScale drops to 0.
        for (int i = 0; i < 200 && Time.timeScale != 0; i++) Play.Then("wait 0.0333");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("关于防御", Play.Text(Play.Then("show"), "TyutorealControoler/textWindow/TextLabel"));
        int hp = GlobalParam.nowHP[0];
        Play.Then("wait 3");
        // While the tutorial is open, 3 s pass without any HP loss.
        Assert.Equal(hp, GlobalParam.nowHP[0]);
        Play.Then("TyutorealControoler.BackButton", "wait 1.2");
        // Closing the last page restores normal time.
        Assert.Equal(1f, Time.timeScale);
    }
}
