using Xunit;

/// <summary>The start loads each scene from typed input and runs its frames.</summary>
public class SceneTests
{
    [Fact]
    public void EmptySaveGoesFromHomeToTheOpeningStory()
    {
        var shown = Play.Start("wait 3", "show");
        Assert.Contains("[scene] Opning", shown);
        Assert.Contains("OpningControoler/TextLabel: 那一天\\n\\n一个村庄消失了", shown);
        Play.Then("wait 10");
        Play.NoException();
    }

    [Fact]
    public void HomeRunsTenSecondsAfterTheOpening()
    {
        Play.ToHome();
        var shown = Play.Then("wait 10", "show");
        Assert.Contains("BattleView/haveGoldText: 300", shown);
        Play.NoException();
    }

    [Fact]
    public void MapYesLoadsBattleWithAnOpponent()
    {
        Play.ToHome();
        var shown = Play.Then("HomeControoler.OpenMapWindow", "wait 2", "MapControoler.SelectSeanButton 0",
            "MapControoler.MapButton 0", "YesNoButtonControoler.Button1", "wait 10", "show");
        Assert.True(shown.Contains("[scene] Battle"), string.Join("\n", Play.All));
        Assert.Contains("BattleView/PlayerName: Lv.1 ", shown);
        Play.NoException();
    }
}
