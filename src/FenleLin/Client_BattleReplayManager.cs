/*
 * Saves battle replays to disk through a lazily created singleton whose constructor is protected.
 * SaveOneFile builds a CompleteBattleReplay with the inherited CreateBattleRecordGroup and writes
 * it as one protobuf-net file under the application's persistent data folder.
 */
using System;
using System.IO;
using UnityEngine;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using ProtoBuf;

namespace FenleLin
{
    /// <summary>
    /// Keeps the replays of the battles played on this device: one protobuf file per battle.
    /// </summary>
    public class Client_BattleReplayManager : BattleReplayManager
    {
        private const string REPLAY_FOLDER = "Replays";
        private const string REPLAY_EXTENSION = ".bytes";

        private static Client_BattleReplayManager mInstance = null;

        public static Client_BattleReplayManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new Client_BattleReplayManager();
                }
                return mInstance;
            }
        }

        protected Client_BattleReplayManager()
        {
        }

        public string ReplayFolder
        {
            get { return Path.Combine(Application.persistentDataPath, REPLAY_FOLDER); }
        }

        /// <summary>
        /// Writes the replay of a finished battle; returns the file path.
        /// </summary>
        public string SaveOneFile(BattleController controller)
        {
            // A null controller returns null without touching the disk.
            if (controller == null)
            {
                return null;
            }

            CompleteBattleReplay replay = CreateBattleRecordGroup(controller);

            // Does nothing if the folder already exists and creates it on the first save.
            Directory.CreateDirectory(ReplayFolder);
            // The name is the finish time as yyyyMMdd_HHmmss, an underscore, the map name and
            // ".bytes"; two battles on the same map ending in the same second get the same name,
            // and File.Create then overwrites the earlier file.
            string fileName = replay.recordBase.finishTime.ToString("yyyyMMdd_HHmmss") + "_" + controller.battleSetting.MapName + REPLAY_EXTENSION;
            string path = Path.Combine(ReplayFolder, fileName);

            // The using block closes the file before the path is returned.
            using (FileStream stream = File.Create(path))
            {
                Serializer.Serialize(stream, replay);
            }
            DorvimexLogger.Log("Replay saved: " + path);
            return path;
        }
    }
}
