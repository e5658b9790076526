using System;
using ProtoBuf;

namespace Dorvimex.Core.Utilities
{
    /// <summary>
    /// The brief information of Unity AssetBundle
    /// </summary>
    [ProtoContract]
    public class UnityAssetBundleInformation
    {
        /// <summary>
        /// The version number of this AssetBundle
        /// </summary>
        [ProtoMember(10)]
        public int Version;

        /// <summary>
        /// The CRC value
        /// </summary>
        [ProtoMember(20)]
        public UInt32 CRC;
    }
}
