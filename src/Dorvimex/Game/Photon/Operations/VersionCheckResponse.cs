/*
 * Reply to the VersionCheck operation that carries a result, the server version as text, the asset
 * bundle versions and a table of byte arrays keyed by string, under tags 10, 20, 30 and 40.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class VersionCheckResponse : ResponseBase
    {
        [ProtoMember(10)]
        public VersionCheckResultCode Result;
        [ProtoMember(20)]
        public string ServerVersionText = string.Empty;
        /// <summary>
        /// This field is not a protobuf member, so it is not sent and stays null after
        /// deserialization; receivers should read ServerVersionText instead.
        /// </summary>
        public Version ServerVersion;

        [ProtoMember(30)]
        public TotalAssetBundleVersion assetBundleVersion;
        [ProtoMember(40)]
        public Dictionary<string, byte[]> allExcelData = new Dictionary<string, byte[]>();

        private VersionCheckResponse()
        {
        }

        public VersionCheckResponse(VersionCheckResultCode result, Version serverVersion,
                                    TotalAssetBundleVersion assetBundleVersion,
                                    Dictionary<string, byte[]> allExcelData)
        {
            Result = result;
            ServerVersion = serverVersion;
            // A null version becomes an empty string, so ServerVersionText is never null after
            // this constructor runs.
            ServerVersionText = serverVersion != null ? serverVersion.ToString() : string.Empty;
            this.assetBundleVersion = assetBundleVersion;
            // Replaces the empty dictionary created by the field initializer with the caller's
            // dictionary, which may be null.
            this.allExcelData = allExcelData;
        }
        
        public override byte Code
        {
            get
            {
                return (byte)OperationCode.VersionCheck;
            }
        }





    }
}
