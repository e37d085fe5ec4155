using Xunit;

/// <summary>A rule the game tables carry for a caller.</summary>
public class DataTests
{
    [Fact]
    public void RanksAndMissionsMapOntoEachOther()
    {
        // The bandit board reads the mission table by rank to find that rank's dungeon.
        for (int m = 0; m < MissionData.AreaSeanDatas.GetLength(0); m++)
            Assert.Equal(m, MissionData.AreaSeanDatas[MissionData.AreaSeanDatas[m, 5], 5]);
    }
}
