/*
 * Implements the Poor god NPC. Possess and PreExecuteWhenTrigger read their level parameters from
 * the arena slot card looked up by CARD_ID_GodPoor, not from this NPC's own card field. Possess
 * returns a cut-in, a trigger, the GodPoorBuff add actions and a GodBad performance. The
 * pre-execute step writes a GodPoorBuff straight into the stepping player's buff dictionary,
 * replacing an existing Poor buff or adding one under a new counter.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class GodPoorNPC : GodNPCBase
    {
        public GodPoorNPC(AbstractRichCardBase card, int aliveTurns, int priorityIndex) : base(card)
        {
            this.aliveTurns = aliveTurns;
            this.priorityIndex = priorityIndex;
            godType = EGodType.Poor;
        }
        protected override List<DisplayActionBase> Possess(PlayerBase player, BattleModel model, bool isPositive)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();

            // 展示CutIn
            var card = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodPoor);
            CutInDA cutIn = new CutInDA(ECutInType.God, GameDefinitions.Instance.CARD_ID_GodPoor.ToString(), player.playerIndex, player.playerIndex, card.cardLevelExcel.cardLevel);
            actionList.Add(cutIn);

            // 触发表现
            TriggerNPCDA triggerNPCDA = new TriggerNPCDA(player.playerIndex, this, isPositive);
            actionList.Add(triggerNPCDA);

            // 附加Buff
            GodPoorBuff godPoorBuff = new GodPoorBuff(player.playerIndex, (int)card.cardLevelExcel.param1, (int)card.cardLevelExcel.param2, false);
            var buffResult = player.buffCarrier.AddBuff(godPoorBuff, model, int.MinValue, true);
            actionList.AddRange(buffResult);
            PerformanceDA performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.GodBad);
            actionList.Add(performanceDA);
            return actionList;
        }

        public override void PreExecuteWhenTrigger(BattleModel battleModel, int stepperIndex)
        {
            base.PreExecuteWhenTrigger(battleModel, stepperIndex);
            var player = battleModel.getPlayer(stepperIndex);
            // The same arena lookup is used here, keeping the pre-executed buff consistent with
            // Possess.
            var card = battleModel.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodPoor);
            // -1 means the stepping player has no Poor buff yet.
            int index = player.buffCarrier.GetThisGodBuffIndex(EGodType.Poor);
            AbilityBuffBase godBuff = new GodPoorBuff(battleModel.currentPlayerIndex, (int)card.cardLevelExcel.param1,
                (int)card.cardLevelExcel.param2, false);
            if (index == -1)
            {
                // A new buff is indexed by the next counter value and stored under the BuffId that
                // Init assigns.
                index = player.buffCarrier.GetNextCounter();
                godBuff.Init(player.buffCarrier, index);
                player.buffCarrier.buffDictionary.Add(godBuff.BuffId, godBuff);
            }
            else
            {
                godBuff.Init(player.buffCarrier, index);
                // Replaces the existing Poor buff at its index, so at most one is kept through
                // this path.
                player.buffCarrier.buffDictionary[index] = godBuff;
            }
        }

        public override string GetRealDesc(string desc)
        {
            BuffExcelEntity buffExcelEntity = BuffExcelManager.Instance.GetDataByID(desc);
            // Unlike the base class, this formats with the negated param2 from the NPC's own card.
            // For example, param2 = 50 is shown as -50.
            return string.Format(buffExcelEntity.buffDesc, -card.cardLevelExcel.param2);
        }
    }
}
