// Test helper: a run of the game through the host's own path, with its own PlayerPrefs file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Host is shared static state, which is why test parallelization is turned off above. Each run
/// must be disposed before the next starts.
/// </summary>
public class GameRun : IDisposable
{
    /// <summary>
    /// A file unique to each run, so no run sees another's PlayerPrefs; Dispose deletes it.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");

    public GameRun(string scene = "main")
    {
        // Set before Host.Start so the started game reads this run's file.
        StandIn.PlayerPrefsPath = prefs;
        Host.Start(scene);
    }

    public string Run(string command) { return Host.Run(command); }

    public string Show() { return Host.Run("show"); }

    // Runs frames until the condition holds (the network thread answers on the wall clock); fails after maxFrames.
    public void Until(Func<bool> condition, int maxFrames = 1200)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            // Checked before each frame, so a condition that already holds costs no frame.
            if (condition()) return;
            Host.Run("frames 1");
        }
        // The last show is put in the failure message to tell why the wait timed out.
        Assert.True(condition(), "condition not met after " + maxFrames + " frames; showing:\n" + Show());
    }

    // Runs frames until the condition holds in a battle, answering the player's own choices as a user would: the first
    // way offered at a fork, the first wonder offered on a wonder slot.
    public void PlayUntil(Func<bool> condition, int maxFrames = 6000)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Run("frames 1");
            // Show is read only every tenth frame, so a fork or wonder panel may wait up to nine
            // frames for an answer.
            if (i % 10 != 0) continue;
            string[] shown = Show().Split('\n').Select(l => l.Trim()).ToArray();
            int at = Array.IndexOf(shown, "[BattleDestinationPanel]");
            if (at >= 0)
                Run("click BattleDestinationPanel.OnClick_Direction " + shown[at + 1].Replace("descText: ", "").Split(' ')[0]);
            at = Array.IndexOf(shown, "[BattleWonderBuildPanel]");
            if (at >= 0)
                Run("click BattleWonderBuildPanel.OnClick_Build " + shown[at + 2].Split(':')[0]);
        }
        Assert.True(condition(), "condition not met; showing:\n" + Show());
    }

    public void UntilShown(string panel, int maxFrames = 1200)
    {
        Until(() => Show().Contains("[" + panel + "]"), maxFrames);
    }

    public void Login(string account, string password)
    {
        UntilShown("LoginPanelNew");
        Run("type LoginPanelNew.inpAccountName " + account);
        Run("type LoginPanelNew.inpPassword " + password);
        Run("click LoginPanelNew.OnClick_Login");
    }

    // Logs in an account that has been through the tutorial: its steps' last flags on the server, as they leave them.
    public void LoginAfterTutorial(string account, string password)
    {
        Login(account, password);
        UntilShown("MainPanel");
        // Edited only after the first login, which makes the account's document exist.
        Host.Server.EditDocument(account, d =>
        {
            foreach (string flag in new[] { "FirstBattle", "FinishEconomic_Skip" })
                d.playerFlag[flag] = new Dorvimex.Game.EntityData.PlayerFlagDBEntity { playerKey = d.playerDBEntity.PlayerKey, flagName = flag, flagValue = "true" };
        });
        // The client loads the new flags only on a fresh start.
        Restart();
        UntilShown("MainPanel");
    }

    // Starts the game again as a new process would, keeping the server's accounts and this run's PlayerPrefs.
    public void Restart(string scene = "main")
    {
        // Unlike the constructor, this sets no new PlayerPrefs path, so this run's file is kept.
        Host.Quit();
        Host.Start(scene, false);
    }

    public void Dispose()
    {
        Host.Quit();
        // Quit comes first, so the game no longer holds the file when it is deleted.
        File.Delete(prefs);
    }
}
