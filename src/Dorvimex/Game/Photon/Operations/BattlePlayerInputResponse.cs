/*
 * Reply to a BattlePlayerInputRequest that holds only the result code under tag 10 and is sent
 * with the same BattlePlayerInput code as the request.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BattlePlayerInputResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Private constructor used only when the serializer rebuilds the message.
        /// </summary>
        private BattlePlayerInputResponse()
        {

        }

        public BattlePlayerInputResponse(GameOPResultCode result)
        {
            this.result = result;

        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.BattlePlayerInput;
            }
        }


    }
}
