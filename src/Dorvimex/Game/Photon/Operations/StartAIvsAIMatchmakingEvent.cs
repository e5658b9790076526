/*
 * Declares a protobuf-net event with Code 110 that carries a GameOPResultCode at tag 10 and a
 * BattleSetting at tag 20.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using FenleLin;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartAIvsAIMatchmakingEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public BattleSetting battleSetting;

        /// <summary>
        /// Private, so callers must supply both values, while protobuf-net can still use it when
        /// decoding.
        /// </summary>
        private StartAIvsAIMatchmakingEvent() { }

        public StartAIvsAIMatchmakingEvent(GameOPResultCode resultCode, BattleSetting battleSetting)
        {
            this.battleSetting = battleSetting;
            this.resultCode = resultCode;
        }

        public override byte Code { get { return 110; } }
    }
}
