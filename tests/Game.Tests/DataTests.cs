/*
 * Loads the game's CSV tables from the resources folder before each test. It then checks lookups
 * against the shipped data: a card by id, a card's level rows, and the arena level for an ELO at
 * the arena bounds.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Xunit;

public class DataTests
{
    public DataTests()
    {
        GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");
        GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");
    }

    [Fact]
    public void ShippedTablesAnswerTheGamesLookups()
    {
        Assert.Equal("BananaCard", BaseCardExcelManager.Instance.GetDataByID(1).cardFunctionID);
        Assert.Null(BaseCardExcelManager.Instance.GetDataByID(-5));
        Assert.Equal(2, CardLevelExcelManager.Instance.GetDataBy_CardID_Level(1, 2).cardLevel);
        Assert.Equal(1, CardLevelExcelManager.Instance.GetDataBy_CardID_WithLeastLevel(1).cardLevel);
    }

    /// <summary>
    /// 399 is still arena 1, 400 starts arena 2, and a very high ELO gives arena 5.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(399, 1)]
    [InlineData(400, 2)]
    [InlineData(100000, 5)]
    public void ArenaByElo(int elo, int arenaLv)
    {
        Assert.Equal(arenaLv, ArenaExcelManager.Instance.GetDataByELO(elo).arenaLv);
    }
}
