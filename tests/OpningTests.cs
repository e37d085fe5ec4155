using UnityEngine;
using Xunit;

/// <summary>The Opning scene's jobs, from the start as a player types them.</summary>
public class OpningTests
{
    [Fact]
    public void StoryLinesAdvanceOneTapAtATimeThenTheSheetShowsTheStartingStats()
    {
        // This tap falls in the first second, so it is ignored.
        Play.Start("wait 0.5", "OpningControoler.DoClick", "wait 0.6");
        // The tap in the first second was ignored.
        Assert.Contains("OpningControoler/TextLabel: 那一天\\n\\n一个村庄消失了", Play.Then("show"));
        // A second tap while the line fades out is ignored too.
        var shown = Play.Then("OpningControoler.DoClick", "OpningControoler.DoClick", "wait 1.6", "show");
        Assert.Contains(shown, l => l.StartsWith("OpningControoler/TextLabel: 那是一个不满100人的小村庄"));
        shown = Play.Then("OpningControoler.SkipButton", "wait 2.1", "show");
        Assert.DoesNotContain(shown, l => l.StartsWith("OpningControoler/TextLabel"));
        // The default background is the veteran, with all five stats at 10.
        Assert.Contains("OpningControoler/playerStatsWindow/stastuText1: 老兵", shown);
        for (int i = 2; i <= 6; i++) Assert.Contains("OpningControoler/playerStatsWindow/stastuText" + i + ": 10", shown);
    }

    [Fact]
    public void BackgroundsWrapAndTheChosenOneIsSaved()
    {
        // Back from the first background wraps to the last.
        Play.Start("wait 1", "OpningControoler.SkipButton", "wait 2.1", "OpningControoler.OpenSujyouWindow", "OpningControoler.BackButton");
        Assert.Contains("OpningControoler/sujyouWindow/sujyouText0: 流浪的骑士", Play.Then("show"));
        // Two Nexts from the last background go to the first and then the second. Choosing the
        // second saves object 109 and its five stats.
        var shown = Play.Then("OpningControoler.NextButton", "OpningControoler.NextButton", "OpningControoler.SujyouButton", "show");
        Assert.Contains("OpningControoler/playerStatsWindow/stastuText1: 原盗贼", shown);
        Assert.Equal(109, PlayerPrefs.GetInt("PlayerObjID"));
        Assert.Equal(new[] { 16, 12, 6, 8, 8 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("PlayerParam" + i + "_0")));
    }

    [Fact]
    public void ANameIsKeptOnlyWhenItHasOneToSixteenCharacters()
    {
        Play.Start("wait 1", "OpningControoler.SkipButton", "wait 2.1", "OpningControoler.InputName", "type Alice");
        Assert.Equal("Alice", PlayerPrefs.GetString("PlayerName"));
        // Seventeen characters and an empty name are both refused, so the earlier name stays.
        Play.Then("OpningControoler.InputName", "type 12345678901234567", "OpningControoler.InputName", "type ");
        Assert.Equal("Alice", PlayerPrefs.GetString("PlayerName"));
        Assert.Contains("OpningControoler/playerStatsWindow/stastuText0: Alice", Play.Then("show"));
        // While the confirm dialog is up, the name can't be changed.
        Play.Then("OpningControoler.DisideButton", "OpningControoler.InputName");
        Assert.Null(TouchScreenKeyboard.Current);
    }

    [Fact]
    public void NoClosesTheDialogAndYesStartsTheGameInHome()
    {
        Play.Start("wait 1", "OpningControoler.SkipButton", "wait 2.1", "OpningControoler.DisideButton");
        Assert.Contains("YesNoButtonControoler/textObj0/text: 要开始游戏吗？", Play.Then("show"));
        Assert.DoesNotContain(Play.Then("YesNoButtonControoler.Button2", "show"), l => l.StartsWith("YesNoButtonControoler"));
        // Answering No saves nothing.
        Assert.False(PlayerPrefs.HasKey("GameDataInstance"));
        var shown = Play.Then("OpningControoler.DisideButton", "YesNoButtonControoler.Button1", "wait 2.9");
        Assert.Equal(1, PlayerPrefs.GetInt("GameDataInstance"));
        // The scene changes between 2.9 and 3.1 seconds after Yes.
        Assert.DoesNotContain("[scene] Home", shown);
        Assert.Contains("[scene] Home", Play.Then("wait 0.2"));
        Assert.Contains(Play.Then("wait 2", "show"), l => l.Contains("这里是王都格雷诺斯"));
    }

    [Fact]
    public void AfterFifteenClearsTheEndingUnlocksTheExtraDungeon()
    {
        Play.ToHome();
        // Fifteen clears make the next Home load play the ending.
        PlayerPrefs.SetInt("CleaerCount", 15);
        // Choosing the language reloads Home, which now plays the ending.
        var shown = Play.Then("HomeControoler.OpenSettingWindow", "SettingWindow.JapaneseButton", "wait 1.5", "show");
        Assert.Contains("OpningControoler/TextLabel: 袭击村庄的土匪\\n\\n已经全都死了", shown);
        shown = Play.Then("OpningControoler.SkipButton", "wait 2.1", "show");
        Assert.Contains("OpningControoler/endingWindow: 祝贺你通关了！\\n\\n衷心感谢你\\n游玩本游戏！", shown);
        Assert.Contains("[scene] Home", Play.Then("OpningControoler.EndingButton", "wait 3.1"));
        // The ending saves the flag that reveals the extra dungeon on the map.
        Assert.Equal(1, PlayerPrefs.GetInt("EndingFlg"));
        Play.Then("wait 1", "HomeControoler.CloseLogionButton", "wait 1.1", "HomeControoler.OpenMapWindow", "wait 1.5");
        var map = (MapControoler)EngineLoop.ActiveComponents(typeof(MapControoler)).Single();
        Assert.True(map.extraDungeon.activeSelf);
    }
}
