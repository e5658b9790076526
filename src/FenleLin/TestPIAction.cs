/*
 * Queues a caller-supplied list of display actions on behalf of one player. CheckAction accepts
 * the action only while that player holds the turn, and DetermineRandomValue just runs that check
 * without drawing any random values. After queuing, if at least one display action ran and the
 * player is now dead, the turn is handed on.
 */
using System.Collections.Generic;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace FenleLin
{
    [ProtoContract]
    public class TestPIAction : PlayerInputActionBase
    {
        public override bool requirePlayerIndex => true;
        public List<DisplayActionBase> testDAs;
        TestPIAction() { }
        public TestPIAction(int playerIndex, List<DisplayActionBase> testDAs) : base(playerIndex)
        {
            this.testDAs = testDAs;
        }

        public override void DetermineRandomValue(BattleController controller)
        {
            base.DetermineRandomValue(controller);
            this.CheckAction(controller);
        }

        public override GameOPResultCode CheckAction(BattleController controller)
        {
            int playerTurnInsControllerArray = controller.dataModel.currentPlayerIndex;
            if (this.playerIndex != playerTurnInsControllerArray)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode ExecuteAction(BattleController controller)
        {
            var result = base.ExecuteAction(controller);
            if (!result.IsGeneralSuccsess())
                return result;
            bool anyDisplayActionExecuted = controller.EnqueueDisplayActionList(testDAs);
            if (anyDisplayActionExecuted)
            {
                PlayerBase currentturnPlayer = controller.dataModel.getPlayer(playerIndex);
                // A player who died from these effects gives up the turn at once through the
                // change-turn sequence.
                if (currentturnPlayer.status == EPlayerStatus.Death)
                {
                    //玩家死亡移交turn
                    controller.MainSequence_GeneralChangeTurn(currentturnPlayer);
                }
            }
            return result;
        }

        public override string GetPIALog()
        {
            return base.GetPIALog() + testDAs;
        }

        /// <summary>
        /// Only the player index is read back, from intParam1; testDAs is not part of the record.
        /// </summary>
        public override void AbsorbRecord(Dorvimex.Game.EntityData.BattleRecordPIADBEntity record)
        {
            base.AbsorbRecord(record);
            this.playerIndex = record.intParam1;
        }
    }
}
