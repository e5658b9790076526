/*
 * Request for the GetAndOpenChest operation that carries an arena level under tag 20 and a chest
 * type string under tag 30.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetAndOpenChestRequest : RequestBase
    {
        [ProtoMember(20)]
        public int arenaLv;
        [ProtoMember(30)]
        public string chestType;

        private GetAndOpenChestRequest()
        {
        }

        /// <summary>
        /// Stores both values without any check; chestType is a free-form string, not an enum.
        /// </summary>
        public GetAndOpenChestRequest(int arenaLv, string chestType)
        {
            this.arenaLv = arenaLv;
            this.chestType = chestType;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.GetAndOpenChest;
            }
        }
    }
}
