/*
 * Reply to ResumeGame that holds the result, the battle setting, the past player input actions and
 * the seconds left in the turn, under tags 10, 20, 30 and 40.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using System.Linq;
using FenleLin;
using Dorvimex.Game.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ResumeGameResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;
        [ProtoMember(20)]
        public BattleSetting battleSetting;
        [ProtoMember(30)]
        public List<PlayerInputActionBase> pastPIA;
        [ProtoMember(40)]
        public float turnRemainSeconds;

        private ResumeGameResponse()
        {
        }

        public ResumeGameResponse(GameOPResultCode resultCode, BattleSetting battleSetting, Queue<PlayerInputActionBase> pastPIA, float turnRemainSeconds)
        {
            // ToList copies the queue from front to back without dequeuing, so the caller's queue
            // is left unchanged; a queue holding a, b, c yields the list a, b, c. A null queue
            // throws at this line.
            this.pastPIA = pastPIA.ToList();
            this.battleSetting = battleSetting;
            Result = resultCode;
            this.turnRemainSeconds = turnRemainSeconds;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.ResumeGame;
            }
        }
    }
}
