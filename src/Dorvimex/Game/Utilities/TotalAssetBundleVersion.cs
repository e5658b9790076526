/*
 * Holds a total version number plus per-bundle name and version entries, and moves them through a
 * line-based text format: a first line "deviceType&totalVersion" followed by one "name&version"
 * line per bundle. storeToStream writes that format and loadStringFile reads it back, using
 * SingleBundleVersion's ToString and getFromString for each bundle line.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Utilities;
using ProtoBuf;
using System.Text;

namespace Dorvimex.Game.Utilities
{
    [ProtoContract]
    public class TotalAssetBundleVersion
    {
        /// <summary>
        /// Not a protobuf member, so only the text format carries the device type.
        /// </summary>
        public DorvimexDeviceType deviceType;
        [ProtoMember(20)]
        public int totalVersion;
        [ProtoMember(30)]
        public Dictionary<string, SingleBundleVersion> bundleVersions = new Dictionary<string, SingleBundleVersion>();

        public TotalAssetBundleVersion()
        {
            
        }
        
        public TotalAssetBundleVersion(int totalVersion)
        {
            this.totalVersion = totalVersion;
        }

        public override string ToString()
        {
            string output = string.Empty;
            var stringList = bundleVersions.Select(item => item.Value.ToString()).ToList();
            // Aggregate throws on an empty sequence, hence the count check; two bundles give, for
            // example, "ui&3,maps&5" in dictionary order.
            if (stringList.Count > 0)
                output += stringList.Aggregate((a, b) => a + "," + b);
            return output;
        }

        public static void storeToStream(Stream stream, TotalAssetBundleVersion target)
        {
            // Writes UTF-16 with a byte order mark, which the StreamReader in loadStringFile
            // detects; disposing the writer also closes the caller's stream.
            using (var file = new StreamWriter(stream, Encoding.Unicode))
            {
                file.WriteLine(target.deviceType.ToString() + "&" + target.totalVersion);
                foreach (KeyValuePair<string, SingleBundleVersion> pair in target.bundleVersions)
                {
                    file.WriteLine(pair.Value.ToString());
                }
                file.Close();
            }
        }

		/// <summary>
		/// Don't use this method,
		/// call AssetBundleManager.Instance.loadFromStream
		/// or AssetBundleManager.Instance.loadFromStreamAsync instead
		/// </summary>
		/// <param name="stream">Stream.</param>
		public static TotalAssetBundleVersion loadStringFile(Stream stream)
        {
            TotalAssetBundleVersion output = new TotalAssetBundleVersion();
            using (StreamReader fileReader = new StreamReader(stream))
            {
                try
                {
                    //parse the first line
                    string line = fileReader.ReadLine();
                    // Enum.Parse expects the member name written by storeToStream. An empty stream
                    // gives a null line, and this or any parse error falls to the catch, leaving
                    // totalVersion 0 and an empty bundle table.
                    string[] firstEntry = line.Split('&');
                    output.deviceType = (DorvimexDeviceType) Enum.Parse(typeof(DorvimexDeviceType), firstEntry[0]);
                    output.totalVersion = int.Parse(firstEntry[1]);
                    output.bundleVersions = new Dictionary<string, SingleBundleVersion>();
                    //new parse the other lines
                    string tempLine = string.Empty;
                    while ((tempLine = fileReader.ReadLine()) != null)
                    {
                        SingleBundleVersion entry = new SingleBundleVersion();
                        DorvimexLogger.Log("LINE = " + tempLine);
                        bool res = entry.getFromString(tempLine);
                        // getFromString returns true or throws, and a duplicate bundle name makes
                        // Add throw; either way the catch stops reading and keeps the bundles
                        // already added.
                        if (res)
                            output.bundleVersions.Add(entry.bundleName, entry);
                    }
                }
                catch (Exception)
                {

                }
                fileReader.Close();
            }
            return output;
        }
    }

    [ProtoContract]
    public class SingleBundleVersion
    {
        [ProtoMember(10)]
        public string bundleName = "";
        [ProtoMember(20)]
        public int version;
        /// <summary>
        /// crcCode and lastChangeTime are neither protobuf members nor part of ToString, so neither
        /// format stores them.
        /// </summary>
        public uint crcCode;
        public string lastChangeTime = "";
		//use this for record the reaon why crccode changed

        public SingleBundleVersion()
        {
        }

        public SingleBundleVersion(string bundleName, int version, string lastChangeTime = "")
        {
            this.bundleName = bundleName;
            this.version = version;
            this.lastChangeTime = lastChangeTime;
        }

        public override string ToString()
        {
            return bundleName + "&" + version;
        }

        /// <summary>
        /// Splits on '&amp;' and uses only the first two parts, so "ui&amp;3" sets name "ui" and
        /// version 3; a line without '&amp;' or with a non-numeric version rethrows the exception.
        /// </summary>
        public bool getFromString(string str)
        {
            try
            {
                string[] tempInfo = str.Split('&');
                this.bundleName = tempInfo[0];
                this.version = int.Parse(tempInfo[1]);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
