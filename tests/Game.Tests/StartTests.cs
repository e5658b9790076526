/*
 * Drives the game end to end through GameRun: each test starts a fresh run, steps it with Login
 * and text commands such as click and wait, and blocks on UntilShown until a named panel appears.
 * It then checks the text that Show returns and the account's document on Host.Server.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void MainSceneLoadsTablesAndShowsLogin()
    {
        using (var game = new GameRun())
        {
            // Waiting for the login panel first means the table lookup runs only after the main
            // scene has loaded, when ID 1 must resolve to a row.
            game.UntilShown("LoginPanelNew");
            Assert.NotNull(Dorvimex.Game.Entity.BaseCardExcelManager.Instance.GetDataByID(1));
        }
    }

    [Fact]
    public void LoginOpensLobbyAndLoginAgainBringsBackTheSamePlayer()
    {
        using (var game = new GameRun())
        {
            game.Login("alice", "secret");
            game.UntilShown("MainPanel");
            string lobby = game.Show();
            Assert.Contains("playerName: alice", lobby);
            Assert.Contains("levelText: 1", lobby);
            Assert.Contains("ELOText: 0/400", lobby);
            Assert.NotEqual("secret", UnityEngine.PlayerPrefs.GetString("storePlayerPassword", ""));    // the device keeps no password

            game.Run("click NewBottomBar.OnClick_LogOut");
            game.UntilShown("LoginPanelNew");
            game.Login("alice", "secret");
            game.UntilShown("MainPanel");
            Assert.Contains("playerName: alice", game.Show());
            Assert.Equal("alice", ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
            // A second login of the same account must reuse the stored document, so it still holds
            // exactly one deck entry.
            Assert.Single(Host.Server.GetDocument("alice").playerDeck);
        }
    }

    [Fact]
    public void EmptyAccountSendsNothing()
    {
        using (var game = new GameRun())
        {
            game.Login("", "secret");
            // Gives any request time to go out before checking that none reached the server.
            game.Run("wait 2");
            Assert.Null(Host.Server.GetDocument(""));
            Assert.DoesNotContain("[MainPanel]", game.Show());
        }
    }

    [Fact]
    public void WrongPasswordIsRefusedAndTheLoginComesBack()
    {
        using (var game = new GameRun())
        {
            game.Login("carol", "right");
            game.UntilShown("MainPanel");
            game.Run("click NewBottomBar.OnClick_LogOut");
            game.Login("carol", "wrong");
            game.UntilShown("OneButtonPopUpPanel");
            Assert.Contains("Wrong password", game.Show());
            game.Run("click OneButtonPopUpPanel.OnClick_Button");
            game.UntilShown("LoginPanelNew");
            Assert.DoesNotContain("[MainPanel]", game.Show());
        }
    }
}
