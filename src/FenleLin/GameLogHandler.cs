/*
 * Collects battle log text and appends it to a text file one directory up, buffering entries until
 * a record key is stored or the game starts. Entries that arrive before then go into a shared
 * StringBuilder. Once isRecordKeyStored is set, direct entries and action entries are written
 * straight to the file, and the buffer is flushed along with them. Sub-logs are always buffered
 * and come out inside braces under the next action entry. As shown, shouldRecord returns false, so
 * every public method returns without buffering or writing anything.
 */
namespace FenleLin
{
    using Dorvimex.Game.Utilities;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Dorvimex.Core;
    using Dorvimex.Core.Libraries;

    public class GameLogHandler
    {
        /// <summary>
        /// Null until the first write. GetFilePath fills it whenever File.Exists reports no file at
        /// the current path, and that includes the null case.
        /// </summary>
        private string filepath;
        private bool isRecordKeyStored;
        /// <summary>
        /// Holds sub-logs and any entries logged before the record key is stored. WriteStoredString
        /// and AddPIActionLog empty it after each flush.
        /// </summary>
        private StringBuilder stringBuilder = new StringBuilder();
        private string recordData = string.Empty;

        public GameLogHandler()
        {
            this.isRecordKeyStored = false;
        }

        public void StartGame()
        {
            string str = string.Empty;
            if (ClientBattleControllerBase.Instance.GetConnectionType() == EBattleConnectionType.Online)
            {
                str = str + "***** CONNECT *****" + "\n\n";
                str = str + ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountName;
                str = str + "\n\n";
            }
            else
            {
                str = str + "***** LOCAL *****" + "\n\n";
            }
            // Set before AddDirectLog so the header is written straight to the file instead of
            // into the buffer.
            this.isRecordKeyStored = true;
            this.AddDirectLog(str);
        }

        public void StoreRecordKey(string recordKey, List<string> playerKeys)
        {
            string str = string.Empty;
            if (playerKeys != null)
            {
                foreach (string str2 in playerKeys)
                {
                    // Each key gets its own line, so keys A and B give "player key:A" and "player
                    // key:B". A null list adds no key lines.
                    str = str + "player key" + ":" + str2 + "\r\n";
                }
            }
            this.recordData = string.Format("_R_{0}_", recordKey);
            this.isRecordKeyStored = true;
            this.AddDirectLog(string.Format("Record key:{0} \r\n{1}", recordKey, str));
            // Flushes the entries buffered before the key was stored, so they land in the file
            // after the record-key header.
            this.WriteStoredString();
        }

        private void WriteStoredString()
        {
            if (!this.shouldRecord())
            {
            }
            else
            {
                if (!File.Exists(this.filepath))
                {
                    this.GetFilePath();
                    File.Create(this.filepath).Dispose();
                }
                // Opened in append mode, so each flush adds to the file rather than replacing it.
                using (StreamWriter writer = new StreamWriter(this.filepath, true))
                {
                    if (this.stringBuilder.Length != 0)
                    {
                        writer.WriteLine(this.stringBuilder.ToString());
                    }
                    this.stringBuilder.Clear();
                }
            }
        }

        public void AddPIASubLog(string log)
        {
            if (this.shouldRecord())
            {
                this.stringBuilder.Append("\r\n" + log);
            }
        }

        public void AddPIActionLog(string log)
        {
            if (!this.shouldRecord())
            {
            }
            else if (!this.isRecordKeyStored)
            {
                // Before a record key is stored, the action itself is buffered with line breaks
                // around it, and any pending sub-logs stay ahead of it.
                this.stringBuilder.Append("\r\n" + log + "\r\n");
            }
            else
            {
                if (!File.Exists(this.filepath))
                {
                    this.GetFilePath();
                    File.Create(this.filepath).Dispose();
                }
                using (StreamWriter writer = new StreamWriter(this.filepath, true))
                {
                    // Writes the action line, then the sub-logs gathered since the last flush
                    // wrapped in braces, then a blank separator line.
                    writer.WriteLine(log);
                    writer.WriteLine("{");
                    if (this.stringBuilder.Length != 0)
                    {
                        writer.WriteLine(this.stringBuilder.ToString());
                    }
                    this.stringBuilder.Clear();
                    writer.WriteLine("}");
                    writer.WriteLine(string.Empty);
                }
            }
        }

        public void AddDirectLog(string log)
        {
            if (!this.shouldRecord())
            {
            }
            else if (!this.isRecordKeyStored)
            {
                this.stringBuilder.Append("\r\n" + log + "\r\n");
            }
            else
            {
                if (!File.Exists(this.filepath))
                {
                    this.GetFilePath();
                    File.Create(this.filepath).Dispose();
                }
                using (StreamWriter writer = new StreamWriter(this.filepath, true))
                {
                    writer.WriteLine(log);
                    writer.WriteLine(string.Empty);
                }
            }
        }

        private void GetFilePath()
        {
            string playerKey = string.Empty;
            try
            {
                playerKey = ClientDataController.Instance.fromServerData.playerData.loginData.PlayerKey;
            }
            catch(Exception e)
            {
                DorvimexLogger.LogError(e);
            }
            // The name is gameLog plus the current time as year-month-day-hour-minute-second, a
            // dash and the player key. If the key lookup threw, the key part is empty and the name
            // ends in "-.txt".
            this.filepath = "../gameLog" + TimeControl.GetNowTime().ToString("yyyy-MM-dd-HH-mm-ss") + "-" + playerKey + ".txt";
        }

        private bool shouldRecord()
        {
            return false;
        }
    }
}
