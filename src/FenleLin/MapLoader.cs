using System;
using System.IO;
using Dorvimex.Core.Libraries;
using ProtoBuf;
using UnityEngine;

namespace FenleLin
{
    /// <summary>
    /// Reads the maps the map editor saves: Resources/MapData/{name}.txt, holding the FullMapData
    /// serialized by protobuf-net (MapEditor.SaveFile).
    /// </summary>
    public class MapLoader
    {
        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder and without the extension, so
        /// "MapData/" + name finds Resources/MapData/{name}.txt.
        /// </summary>
        public const string MAP_RESOURCE_FOLDER = "MapData/";

        private static MapLoader mInstance;
        public static MapLoader Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new MapLoader();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// A new FullMapData read from the map file; null when the file is missing or unreadable.
        /// </summary>
        public FullMapData LoadMap(string mapName)
        {
            if (string.IsNullOrEmpty(mapName))
            {
                DorvimexLogger.LogError("MapLoader: no map name");
                return null;
            }

            TextAsset asset = Resources.Load<TextAsset>(MAP_RESOURCE_FOLDER + mapName);
            // An asset with no bytes is logged and returned as null, the same as a missing one, so
            // protobuf never sees an empty stream.
            if (asset == null || asset.bytes == null || asset.bytes.Length == 0)
            {
                DorvimexLogger.LogError("MapLoader: map not found: " + mapName);
                return null;
            }

            using (MemoryStream stream = new MemoryStream(asset.bytes))
            {
                return Serializer.Deserialize<FullMapData>(stream);
            }
        }
    }
}
