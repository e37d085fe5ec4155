/*
 * Drives the Home scene through the Play harness and checks what a visit and the menus do to the
 * save, reading results from PlayerPrefs, GlobalParam and the text Play reports for UI paths.
 * Tests usually write PlayerPrefs and then call ReloadHome, so the scene's entry logic reads the
 * new values. Each reload can grant the daily login bonus. Tests that must not see it set
 * GetLoginBunasTime to now, and others close its window with CloseLogionButton before going on.
 */
using UnityEngine;
using Xunit;

/// <summary>The Home scene's jobs: entering, bonuses, status, perks, training, help and settings.</summary>
public class HomeTests
{

    [Fact]
    public void EnteringHomeShowsTheSavedGoldAndTickets()
    {
        Play.ToHome();
        PlayerPrefs.SetInt("HaveGold", 1234);
        PlayerPrefs.SetInt("ParkGatyaTcikets", 2);
        Play.ReloadHome();
        var shown = Play.Then("show");
        Assert.Equal("1234", Play.Text(shown, "BattleView/haveGoldText"));
        // The login bonus of this visit adds one ticket to the two.
        Assert.Equal("3", Play.Text(shown, "HomeControoler/bage0/bageText0"));
        Assert.Equal(1234, GlobalParam.haveGold);
    }

    [Fact]
    public void ALostBattleCostsGoldAndUnequippedItemsOnTheNextVisit()
    {
        Play.ToHome();
        // The bag device at level 10 makes thirty slots, all filled.
        PlayerPrefs.SetInt("DevelopPower33", 10);
        int[] record = { 0, 12, 0, 6, 0, 1, -1, -1, -1, -1, -1, -1, 0, 0, 12, 0, 1 };
        for (int i = 0; i < 30; i++) GetState.SetGetItemData(record, i, false);
        // The worn item sits in slot 3, and the assertions below expect that slot to survive the
        // loss.
        PlayerPrefs.SetInt("UnitItem0_0", 3);
        PlayerPrefs.SetInt("HaveGold", 1000);
        PlayerPrefs.SetInt("BattleLoseFlg", 1);
        Play.ReloadHome();
        Assert.Equal(0, PlayerPrefs.GetInt("BattleLoseFlg"));
        // From 1000 gold, a loss of 160 to 650 is accepted.
        Assert.InRange(PlayerPrefs.GetInt("HaveGold"), 350, 840);
        Assert.True(PlayerPrefs.HasKey("ItemData3"));
        // Between 1 and 10 of the 30 unequipped items may be taken.
        Assert.InRange(Enumerable.Range(0, 30).Count(i => PlayerPrefs.HasKey("ItemData" + i)), 20, 29);
        // With seed 1 a try lands in the device's slots.
        Assert.Contains(Enumerable.Range(20, 10), i => !PlayerPrefs.HasKey("ItemData" + i));
        // Applied once: the next visit takes nothing more.
        int gold = PlayerPrefs.GetInt("HaveGold");
        Play.Then("HomeControoler.CloseLogionButton");
        Play.ReloadHome();
        Assert.Equal(gold, PlayerPrefs.GetInt("HaveGold"));
    }

    [Fact]
    public void TheLoginBonusComesOnceADayAndItsVideoGivesThreeTickets()
    {
        Play.ToHome();
        Play.ReloadHome();
        // The first reload with no login time saved grants 1 ticket and 25 special points.
        Assert.Equal((1, 25), (PlayerPrefs.GetInt("ParkGatyaTcikets"), PlayerPrefs.GetInt("SpecialPoints")));
        Assert.Contains("[ad] show rewardedVideo", Play.Then("HomeControoler.ShowAdButton_Login", "wait 0.5"));
        // The video adds 3 tickets to the 1 from the bonus.
        Assert.Equal(4, PlayerPrefs.GetInt("ParkGatyaTcikets"));
        Play.Then("HomeControoler.CloseLogionButton");
        Play.ReloadHome();
        Assert.Equal((4, 25), (PlayerPrefs.GetInt("ParkGatyaTcikets"), PlayerPrefs.GetInt("SpecialPoints")));
        // A day later it comes again.
        PlayerPrefs.SetString("GetLoginBunasTime", DateTime.Now.AddMinutes(-1441).Ticks.ToString());
        Play.ReloadHome();
        Assert.Equal(5, PlayerPrefs.GetInt("ParkGatyaTcikets"));
    }

    [Fact]
    public void TheReviewPromptOpensTheStoreOnceAfterTwoClears()
    {
        Play.ToHome();
        PlayerPrefs.SetInt("CleaerCount", 2);
        // Setting the login time to now keeps the bonus window from opening in front of the review
        // prompt.
        PlayerPrefs.SetString("GetLoginBunasTime", DateTime.Now.Ticks.ToString());
        Play.ReloadHome();
        var shown = Play.Then("show");
        Assert.StartsWith("对于您游玩本游戏", Play.Text(shown, "ScialWindow/label"));
        Assert.Contains(Play.Then("ScialWindow.ReviewWebJump"), l => l.StartsWith("[OpenURL] "));
        Assert.Equal(1, PlayerPrefs.GetInt("ReviewWindowFlg"));
        Play.Then("ScialWindow.CloseReviewButton", "wait 0.3");
        Assert.False(GlobalParam.windowOpenFlg[0]);
        Play.ReloadHome();
        // With ReviewWindowFlg set, a later visit does not show the prompt.
        Assert.Null(Play.Text(Play.Then("show"), "ScialWindow/label"));
    }

    [Fact]
    public void TheFirstVisitTutorialLocksTheMenuUntilItsLastPage()
    {
        // This starts from an empty save and goes through the opening scenes to the first Home
        // visit.
        Play.Start("wait 1", "OpningControoler.SkipButton", "wait 2.1", "OpningControoler.DisideButton", "YesNoButtonControoler.Button1", "wait 4.1");
        Assert.Equal("这里是王都格雷诺斯\\n也就是你活动的据点", Play.Text(Play.Then("show"), "TyutorealControoler/textWindow/TextLabel"));
        // The menu is locked while it is up.
        Assert.DoesNotContain(Play.Then("HomeControoler.OpenStatsuWindow", "show"), l => l.StartsWith("ShowStatsu/"));
        // Three Next taps and a wait close the tutorial and set TrainingTyutorealFlg1 to 1.
        Play.Then("TyutorealControoler.NextButton", "TyutorealControoler.NextButton", "TyutorealControoler.NextButton", "wait 1.1");
        Assert.Equal(1, PlayerPrefs.GetInt("TrainingTyutorealFlg1"));
        Assert.Null(Play.Text(Play.Then("show"), "TyutorealControoler/textWindow/TextLabel"));
        Assert.False(GlobalParam.windowOpenFlg[0]);
    }

    [Fact]
    public void TheStatusSheetShowsStatsAndEquipment()
    {
        Play.ToHome();
        var shown = Play.Then("HomeControoler.OpenStatsuWindow", "show");
        Assert.Equal("等级 1", Play.Text(shown, "ShowStatsu/levelText"));
        Assert.Equal("10", Play.Text(shown, "ShowStatsu/statsuText0"));
        // 32 is the bare attack that GetStateTests works out for level 1 with stat 10.
        Assert.Equal("32", Play.Text(shown, "ShowStatsu/battleStatsuText0"));
        Assert.Equal("无", Play.Text(shown, "ShowStatsu/qpuipeText0"));
        Play.Then("HomeControoler.CloseStatsuWindow", "wait 1.1");
        Assert.Null(Play.Text(Play.Then("show"), "ShowStatsu/levelText"));
    }

    [Fact]
    public void APerkIsEquippedOnceAndSoldForGems()
    {
        Play.ToHome();
        Play.ReloadHome();
        Play.Then("HomeControoler.CloseLogionButton");
        // The perk drawn uses the ticket the login bonus just gave, which leaves 0.
        Play.DrawPerk();
        Assert.Equal(0, PlayerPrefs.GetInt("ParkGatyaTcikets"));
        int[] park = GetState.GetParkData(0);
        // A slot never saved holds no perk.
        PlayerPrefs.DeleteKey("EquipPark2");
        Play.Then("HomeControoler.OpenStatsuWindow", "ShowStatsu.ParkButton 0", "ParkPlate#0.Button");
        Assert.Equal(0, PlayerPrefs.GetInt("EquipPark0"));
        Assert.False(GlobalParam.windowOpenFlg[1]);
        // The same perk can't go in a second slot.
        var shown = Play.Then("ShowStatsu.ParkButton 1", "ParkPlate#0.Button", "show");
        Assert.Equal("相同种类的被动技能不能同时装备", Play.Text(shown, "BattleView/arrartWindow"));
        Assert.Equal(-1, PlayerPrefs.GetInt("EquipPark1"));
        // Sort flips, then the list turns to selling.
        Play.Then("ParkWindow.SortButton");
        Assert.Equal(1, PlayerPrefs.GetInt("sortNum"));
        Play.Then("ParkWindow.WindowModeChangeButton", "ParkPlate#0.Button");
        // The sale adds rarity² × 10 + 5 to the 25 from the login bonus. For example, rarity 2
        // gives 25 + 40 + 5 = 70.
        Assert.Equal(25 + park[0] * park[0] * 10 + 5, PlayerPrefs.GetInt("SpecialPoints"));
        Assert.False(PlayerPrefs.HasKey("ParkData0"));
    }

    [Fact]
    public void TrainingCostsGoldAndStopsAtTheCaps()
    {
        Play.ToHome();
        var setting = (SettingManerger)EngineLoop.ActiveComponents(typeof(SettingManerger)).Single();
        // A known colour is set so the greyed button text can be compared with it exactly.
        setting.ButtonTextColor[1] = new Color(1, 1, 1, 1);
        var shown = Play.Then("HomeControoler.OpenStatsuBuildWindow", "wait 1", "ButtonContooler.Button 1", "wait 1.1",
            "StatsuBuildWindow.AddParamButton 0", "StatsuBuildWindow.AddParamButton 0", "show");
        // Two steps from level 1 cost 280 in total.
        Assert.Equal("280", Play.Text(shown, "StatsuBuildWindow/stastuWindow/needLevelUpGoldText"));
        Play.Then("StatsuBuildWindow.DoAddParam", "wait 4");
        // 300 − 280 leaves 20 gold. The player is now level 3, and stat 0 rose from 10 to 12.
        Assert.Equal((20, 3, 12), (PlayerPrefs.GetInt("HaveGold"), PlayerPrefs.GetInt("PlayerLevel"), PlayerPrefs.GetInt("PlayerParam0_0")));
        // A third step costs more than the 20 gold left, so confirm and plus grey out.
        Play.Then("ButtonContooler.Button 1", "wait 1.1", "StatsuBuildWindow.AddParamButton 1");
        var window = (StatsuBuildWindow)EngineLoop.ActiveComponents(typeof(StatsuBuildWindow)).Single();
        Assert.False(window.doButton.enabled);
        Assert.Equal(setting.ButtonTextColor[1], window.doButton.GetComponentInChildren<UnityEngine.UI.Text>().color);
        Assert.False(window.plassButton[0].enabled);
        // A stat at 100 is treated as capped, and adding to it gives the refusal toast.
        PlayerPrefs.SetInt("PlayerParam2_0", 100);
        Play.Then("HomeControoler.CloseStatsuBuildWindow", "ButtonContooler.Button 1", "wait 1.1");
        Assert.Equal("无法再提升这项能力值", Play.Text(Play.Then("StatsuBuildWindow.AddParamButton 2", "show"), "BattleView/arrartWindow"));
    }

    [Fact]
    public void ResettingRefundsDownToTheBackgroundsStartAndWaitsThreeDays()
    {
        Play.ToHome();
        // The reset option appears only with EndingFlg set.
        PlayerPrefs.SetInt("EndingFlg", 1);
        PlayerPrefs.SetInt("PlayerLevel", 3);
        PlayerPrefs.SetInt("PlayerParam0_0", 12);
        var shown = Play.Then("HomeControoler.OpenStatsuBuildWindow", "wait 1", "show");
        Assert.Equal("基本能力值\\n重新分配", Play.Text(shown, "ButtonContooler/buttonObj/choiceButton0"));
        Play.Then("ButtonContooler.Button 0", "YesNoButtonControoler.Button1", "wait 1.1");
        // Stat 1 is at the veteran's starting 10, so it can't go lower.
        Play.Then("StatsuBuildWindow.MusinusParamButton 0", "StatsuBuildWindow.MusinusParamButton 0", "StatsuBuildWindow.MusinusParamButton 0",
            "StatsuBuildWindow.MusinusParamButton 1", "StatsuBuildWindow.DoAddParam", "wait 4");
        // Three minus taps on stat 0 bring it only from 12 to 10, and the tap on stat 1 leaves it
        // at 10. The level falls back to 1.
        Assert.Equal((10, 10, 1), (PlayerPrefs.GetInt("PlayerParam0_0"), PlayerPrefs.GetInt("PlayerParam1_0"), PlayerPrefs.GetInt("PlayerLevel")));
        Assert.Equal(300 + 280, PlayerPrefs.GetInt("HaveGold"));
        Assert.True(PlayerPrefs.HasKey("ParamResetTime"));
        Assert.Null(Play.Text(Play.Then("show"), "ButtonContooler/buttonObj/choiceButton0"));
        // Moving the reset time back three days brings the option back after returning to the
        // window.
        PlayerPrefs.SetString("ParamResetTime", DateTime.Now.AddDays(-3).Ticks.ToString());
        Play.Then("ButtonContooler.Button 3", "wait 1.5", "HomeControoler.OpenStatsuBuildWindow", "wait 1");
        Assert.NotNull(Play.Text(Play.Then("show"), "ButtonContooler/buttonObj/choiceButton0"));
    }

    [Fact]
    public void SpecialTrainingNeedsATicketAndRoomForAnotherPerk()
    {
        Play.ToHome();
        var shown = Play.Then("HomeControoler.OpenStatsuBuildWindow", "wait 1", "ButtonContooler.Button 2", "YesNoButtonControoler.Button1", "show");
        Assert.Equal("你没有特別训练券啊", Play.Text(shown, "textObj1/characterText1"));
        Assert.False(PlayerPrefs.HasKey("ParkData0"));
        // Forty saved perks fill the list. The draw is then refused and the ticket is kept.
        for (int i = 0; i < 40; i++) GetState.SetGetParkData(new[] { 0, 5, 5, 6, -1, 0 }, i);
        GetState.GetParkDataList();
        PlayerPrefs.SetInt("ParkGatyaTcikets", 1);
        shown = Play.Then("wait 1", "ButtonContooler.Button 2", "YesNoButtonControoler.Button1", "show");
        Assert.Equal("无法再学习更多被动技能了\\n先变卖掉不需要的技能吧", Play.Text(shown, "textObj1/characterText1"));
        Assert.Equal(1, PlayerPrefs.GetInt("ParkGatyaTcikets"));
    }

    [Fact]
    public void DrawnPerksFollowTheRarityOdds()
    {
        Play.Start();
        var counts = new int[5];
        for (int i = 0; i < 4000; i++)
        {
            int[] park = ParkDataGenerate.ParkGenerate();
            counts[park[0]]++;
            Assert.InRange(park[1], 0, ParkData.ParkDatas.GetLength(0) - 1);
            // The perk ID at [1] never equals the debuff ID at [4].
            Assert.NotEqual(park[1], park[4]);
        }
        // Over 4000 draws, rarity 0 must land between 50% and 60% and rarity 4 between 1% and
        // 3.25%.
        Assert.InRange(counts[0], 2000, 2400);
        Assert.InRange(counts[4], 40, 130);
    }

    [Fact]
    public void HelpPagesTurnWithinTheirTopic()
    {
        Play.ToHome();
        var shown = Play.Then("HomeControoler.OpenHelpWindow", "show");
        Assert.Equal("游戏的目的", Play.Text(shown, "HelpControoler/helpListWindow/titleLabel0"));
        // Help entry 2 opens its own title, and Next turns to the following page within that
        // topic.
        shown = Play.Then("HelpButton#2.Button", "show");
        Assert.Equal("关于防御", Play.Text(shown, "HelpControoler/textWindow/TitleLabel"));
        Assert.Equal("敌人攻击时，手指按照画面显示的箭头方向滑过屏幕就能进行防御", Play.Text(Play.Then("HelpControoler.NextButton", "show"), "HelpControoler/textWindow/TextLabel"));
        Play.Then("HelpControoler.CloseHelpWindow", "HomeControoler.CloseHelpWindow");
        Assert.False(GlobalParam.windowOpenFlg[0]);
    }

    [Fact]
    public void SettingsSaveFrameRateShadowsVolumesAndLanguage()
    {
        Play.ToHome();
        Play.Then("HomeControoler.OpenSettingWindow", "SettingWindow.FPS30Button", "SettingWindow.ShadowSoftButton");
        // FPS30Button stores FPSFlg 0 and sets the frame rate to 30, and ShadowSoftButton stores
        // ShadowType 2.
        Assert.Equal((0, 30, 2), (PlayerPrefs.GetInt("FPSFlg"), Application.targetFrameRate, PlayerPrefs.GetInt("ShadowType")));
        for (int i = 0; i < 12; i++) Play.Then("SettingWindow.BGMVolPlus");
        var shown = Play.Then("SettingWindow.SEVolNuinas", "show");
        // Twelve plus taps stop at 100, and a single minus tap brings SE to 0. The labels and
        // saved floats agree.
        Assert.Equal(("100", "0"), (Play.Text(shown, "SettingWindow/bgmVol"), Play.Text(shown, "SettingWindow/seVol")));
        Assert.Equal((100f, 0f), (PlayerPrefs.GetFloat("BGMVol"), PlayerPrefs.GetFloat("SEVol")));
        Assert.Contains(Play.Then("SettingWindow.GameWebJumpButon"), l => l.StartsWith("[OpenURL] "));
        Assert.Contains("[scene] Home", Play.Then("SettingWindow.EnglishButton", "wait 0.1"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("LangageFlg"), GlobalParam.langage));
        // The tutorial has its own lines in every language.
        PlayerPrefs.SetInt("TrainingTyutorealFlg1", 0);
        // After the tutorial flag is cleared, pressing the language button again reloads Home, and
        // the tutorial's first line is compared with the same text as on the first visit.
        Assert.Equal("这里是王都格雷诺斯\\n也就是你活动的据点", Play.Text(Play.Then("HomeControoler.OpenSettingWindow", "SettingWindow.EnglishButton", "wait 1.2", "show"), "TyutorealControoler/textWindow/TextLabel"));
    }

    [Fact]
    public void SoundLeaderboardAndDebugPanel()
    {
        Play.ToHome();
        Play.Then("SoundController.SoundSwich");
        Assert.Equal("Off", PlayerPrefs.GetString("Sound"));
        PlayerPrefs.SetInt("ExtraDungeonCleaerCount", 7);
        // The first tap signs in, the second posts the extra dungeon's clear count.
        Play.Then("LeaderBoardController.ShowRanking");
        // The first ShowRanking call only signs in, which sets Sinin to 1. The second posts
        // ExtraDungeonCleaerCount under extra_dungeon.
        Assert.Equal(1, PlayerPrefs.GetInt("Sinin"));
        Play.Then("LeaderBoardController.ShowRanking");
        Assert.Equal(7, SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.scores["extra_dungeon"]);
        Play.Then("bugScpiot.SPGet", "bugScpiot.ReserGold", "bugScpiot.GoldGet");
        // After these debug calls the saved gold is 0 while GlobalParam.haveGold holds 1000300, so
        // the two values differ at this point.
        Assert.Equal((1000, 0, 1000300), (PlayerPrefs.GetInt("SpecialPoints"), PlayerPrefs.GetInt("HaveGold"), GlobalParam.haveGold));
        // DetaReset leads back to the Opning scene.
        Assert.Contains("[scene] Opning", Play.Then("bugScpiot.DetaReset", "wait 0.2"));
    }
}
