using Xunit;

public class StartTests
{
    [Fact]
    public void MainSceneLoadsTablesAndShowsLogin()
    {
        using (var game = new GameRun())
        {
            game.UntilShown("LoginPanelNew");
            Assert.NotNull(Dorvimex.Game.Entity.BaseCardExcelManager.Instance.GetDataByID(1));
        }
    }

    [Fact]
    public void LoginOpensLobbyWithNewAccount()
    {
        using (var game = new GameRun())
        {
            game.Login("alice", "secret");
            game.UntilShown("MainPanel");
            string shown = game.Show();
            Assert.Contains("playerName: alice", shown);
            Assert.Contains("[NewPlayerDataBarPanel]", shown);
            Assert.DoesNotContain("[LoginPanelNew]", shown);
        }
    }
}
