/*
 * Request for the GetChest operation that carries only an arena level under tag 20.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetChestRequest : RequestBase
    {
        [ProtoMember(20)]
        public int arenaLv;
        private GetChestRequest()
        {
        }

        /// <summary>
        /// Stores the arena level as given, with no range check.
        /// </summary>
        public GetChestRequest(int arenaLv)
        {
            this.arenaLv = arenaLv;
        }
        public override byte Code
        {
            get
            {
                return (byte)OperationCode.GetChest;
            }
        }
    }
}
