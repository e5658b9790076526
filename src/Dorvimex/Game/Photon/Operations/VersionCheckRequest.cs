/*
 * Request for the VersionCheck operation that sends a version as text under tag 10 and a device
 * type under tag 20. The Version property converts between System.Version and that text, and the
 * constructor writes through it.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class VersionCheckRequest : RequestBase
    {
        [ProtoMember(10)]
        public string VersionText;
        [ProtoMember(20)]
        public DorvimexDeviceType DeviceType;

        private VersionCheckRequest()
        {
        }

        public VersionCheckRequest(Version version, DorvimexDeviceType deviceType)
        {
            this.Version = version;
            this.DeviceType = deviceType;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.VersionCheck;
            }
        }

        /// <summary>
        /// This property is not serialized. Each get parses VersionText anew and returns 0.0 when
        /// the text is null; malformed text makes the Version constructor throw.
        /// </summary>
        public Version Version
        {
            get
            {
                if (VersionText != null)
                {
                    return new Version(VersionText);
                }

                return new Version();
            }
            set
            {
                // Stores the value's ToString, so setting 1.2.3 reads back as 1.2.3; the value
                // must not be null.
                VersionText = value.ToString();
            }
        }
    }
}
