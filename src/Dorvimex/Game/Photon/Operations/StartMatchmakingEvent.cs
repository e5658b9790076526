/*
 * Event that carries a result code under tag 10 and a battle setting under tag 20, sharing the
 * StartMatchmaking code with the request and response.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using FenleLin;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartMatchmakingEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(20)]
        public BattleSetting battleSetting;

        private StartMatchmakingEvent()
        {
        }

        /// <summary>
        /// Stores both values as given; battleSetting may be null.
        /// </summary>
        public StartMatchmakingEvent(GameOPResultCode resultCode, BattleSetting battleSetting)
        {
            this.battleSetting = battleSetting;
            this.resultCode = resultCode;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.StartMatchmaking;
            }
        }
    }
}
