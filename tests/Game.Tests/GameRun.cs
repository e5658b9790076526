// Test helper: a run of the game through the host's own path, with its own PlayerPrefs file.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");

    public GameRun(string scene = "main")
    {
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
            if (condition()) return;
            Host.Run("frames 1");
        }
        Assert.True(condition(), "condition not met after " + maxFrames + " frames; showing:\n" + Show());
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

    // Starts the game again as a new process would, keeping the server's accounts and this run's PlayerPrefs.
    public void Restart(string scene = "main")
    {
        Host.Quit();
        Host.Start(scene, false);
    }

    public void Dispose()
    {
        Host.Quit();
        File.Delete(prefs);
    }
}
