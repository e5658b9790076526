/*
 * Starts a new turn on the server and carries the random numbers that turn depends on.
 * DetermineRandomValue draws three doubles between 0 and 1, which travel with the action as a
 * protobuf member. ExecuteAction copies them into the data model and passes them to NPC creation.
 * It then queues the turn-start display, an optional countdown cut-in, the model's turn-start
 * effects and possibly a new NPC, and finally prepares the next player's turn. getRecord and
 * AbsorbRecord write and read the turn number and the colon-joined values.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace FenleLin
{
    [ProtoContract]
    public class StartTurnPIAction : PlayerInputActionBase
    {
        /// <summary>
        /// Not a protobuf member, so only ExecuteAction or AbsorbRecord fills it, and it is used
        /// for logs and records.
        /// </summary>
        int turnCount;
        [ProtoMember(10)]
        List<double> randomValues = new List<double>();
        public override bool IsServerSendOnly => true;
        public StartTurnPIAction()
        {
        }

        public override bool getNextWhenReplay => false;

        public override void DetermineRandomValue(BattleController controller)
        {
            base.DetermineRandomValue(controller);
            this.CheckAction(controller);
            for (int i = 0; i < 3; ++i)
            {
                this.randomValues.Add(RandomGenerator.nextDouble(0d, 1d));
            }
        }

        public override GameOPResultCode ExecuteAction(BattleController controller)
        {
            var result = base.ExecuteAction(controller);
            if (!result.IsGeneralSuccsess())
                return result;
            controller.dataModel.storedRandomValues = randomValues;
            //Turn start action
            List<DisplayActionBase> displayActions = new List<DisplayActionBase>();
            // The turn being started is one past the model's current count, and the same value is
            // passed to TurnStartDA.
            turnCount = controller.dataModel.turnCount + 1;
            TurnStartDA turnStartDA = new TurnStartDA(controller.dataModel.turnCount + 1);
            controller.EnqueueDisplayAction(turnStartDA);
            // Fires once, on the turn that is REMINDER1_DISPLAY_TURN_COUNTDOWN turns from the end,
            // counting the last turn: with a maximum of 20 and a countdown of 3, that is turn 18.
            if ((GameDefinitions.Instance.GAME_MAX_ROUND - GameDefinitions.Instance.REMINDER1_DISPLAY_TURN_COUNTDOWN + 1) == turnCount)
            {
                CutInDA cutInTurnCountDown = new CutInDA(ECutInType.Reminder, GameDefinitions.Instance.CUTIN_DATAID_ROUNDCOUNTDOWN);
                controller.EnqueueDisplayAction(cutInTurnCountDown);
            }

            List<DisplayActionBase> turnStartEffects;
            turnStartEffects = controller.dataModel.OnTurnStart(-1);
            if (turnStartEffects != null)
            {
                controller.EnqueueDisplayActionList(turnStartEffects);
            }


            // Reads the model's turn count as it stands after OnTurnStart has run: with an
            // interval of 5, an NPC may appear whenever that count is 5, 10, 15 and so on.
            if (controller.dataModel.turnCount % GameDefinitions.Instance.GOD_APPEARENCE_TURN_COUNT == 0 && GameDefinitions.Instance.DO_GODS_APPEAR)
            {
                DisplayActionBase npcCreated = controller.npcCreator.CreateNPC(controller.dataModel, randomValues);
                if (npcCreated != null)
                {
                    controller.EnqueueDisplayAction(npcCreated);
                }
            }

            // Wraps around the player list: with three players and a current index of 2, the next
            // index is 0.
            int nextTurnPlayerIndex = (controller.dataModel.currentPlayerIndex + 1) % controller.dataModel.players.Count;
            PlayerBase newPlayer = controller.dataModel.getPlayer(nextTurnPlayerIndex);
            controller.MainSequence_PrepareNextTurn(newPlayer);

            return GameOPResultCode.Success;
        }

        public override string GetPIALog()
        {
            return base.GetPIALog() + $"======================Turn {turnCount} Start=====================";
        }

        public override Dorvimex.Game.EntityData.BattleRecordPIADBEntity getRecord()
        {
            var entity = base.getRecord();
            entity.intParam1 = turnCount;

            entity.otherParam1 = string.Empty;

            foreach (var randomValue in randomValues)
            {
                // Each value is followed by a colon, so three values give a string that ends in a
                // colon.
                entity.otherParam1 += randomValue.ToString() + ":";
            }

            return entity;
        }

        public override void AbsorbRecord(Dorvimex.Game.EntityData.BattleRecordPIADBEntity record)
        {
            base.AbsorbRecord(record);
            turnCount = record.intParam1;
            this.randomValues = new List<double>();
            // Unparsable pieces, including the empty piece after the trailing colon, are stored as
            // 0 rather than skipped.
            string[] splitedStrings = record.otherParam1.Split(':');
            foreach (var stringDouble in splitedStrings)
            {
                try
                {
                    double addedDouble = double.Parse(stringDouble);
                    randomValues.Add(addedDouble);
                }
                catch (System.Exception)
                {
                    randomValues.Add(0);
                }
            }
        }
    }
}
