/*
 * Player input for conceding. It is built with -1 as the base player index and stores the
 * conceding player in its own field. CheckAction always accepts it. ExecuteAction queues a
 * ConcedeDA followed by a GameOverDA carrying the winner's race. The conceding index round-trips
 * through intParam1 of the battle record.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Core.Libraries;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class ConcedePIAction : PlayerInputActionBase
    {
        /// <summary>
        /// 是哪方认输了？
        /// </summary>
        [ProtoMember(10)]
        public int concederIndex = 0;

        ConcedePIAction() { }

        public ConcedePIAction(int concederIndex) : base(-1)
        {
            this.concederIndex = concederIndex;
        }

        public override EBattleModelState AllowBreakState
        {
            get
            {
                return EBattleModelState.WaitingSystemAction;
            }
        }

        public override GameOPResultCode CheckAction(BattleController controller)
        {
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode ExecuteAction(BattleController controller)
        {
            // The base result is returned unchanged at the end; the two DAs below are queued
            // whatever it is.
            var result = base.ExecuteAction(controller);

            // The winner is the last player, in list order, whose index differs from the conceder.
            // With two players that is the opponent. If no such player exists, -1 is passed to
            // GameOverDA.
            int winPlayerRace = -1;
            foreach (var player in controller.dataModel.players)
            {
                if (player.playerIndex != concederIndex)
                {
                    winPlayerRace = player.info.belongRace;
                }
            }

            // The list order puts the concession before the game-over step in the queue.
            var das = new List<DisplayActionBase> 
            { 
                new ConcedeDA(concederIndex),
                new GameOverDA(winPlayerRace, false)
            };
            controller.EnqueueDisplayActionList(das);
            return result;
        }

        public override string GetPIALog()
        {
            return base.GetPIALog() + string.Format("[playerIndex = {0}]", playerIndex);
        }

        public override BattleRecordPIADBEntity getRecord()
        {
            var PIARecord = base.getRecord();
            PIARecord.intParam1 = concederIndex;
            return PIARecord;
        }

        public override void AbsorbRecord(BattleRecordPIADBEntity record)
        {
            base.AbsorbRecord(record);
            concederIndex = record.intParam1;
        }
    }
}
