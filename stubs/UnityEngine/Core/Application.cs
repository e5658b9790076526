// Stand-in for UnityEngine.Application and Screen.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // <program folder>/Assets, as a player's data folder.
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets").Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        // <program folder>/PersistentData, made when first asked for, as the player makes its own.
        public static string persistentDataPath
        {
            get
            {
                string p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(p);
                return p.Replace('\\', '/');
            }
        }

        // Raises OnApplicationQuit and ends the scene, as the player does on quitting; StandIn.HasQuit tells the host.
        public static void Quit() { StandIn.Quit(); }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }
}
