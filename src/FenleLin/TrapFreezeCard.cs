/*
 * Places one freeze-trap NPC on the exact target slot, without checking for occupants. The NPC
 * gets param1 and param2, and its Bomb-source damage comes from param3. useThisCard returns the
 * creation action, while PreExecuteAtModel builds the same action and applies it to a BattleModel
 * at once.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class TrapFreezeCard : AbstractRichCardBase
    {
        public TrapFreezeCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            // The damage uses param3, since param1 and param2 go to the NPC itself.
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.Bomb,
                originValue = (int)this.cardLevelExcel.param3,
                casterIndex = input.casterIndex
            };
            CreateNPCAtPosDA value = new CreateNPCAtPosDA(input.targetSlot, new TrapFreezeNPC((int)this.cardLevelExcel.param1, (int)this.cardLevelExcel.param2, damageData), input.casterIndex, 1);
            list.Add(value);
            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.Bomb,
                originValue = (int)this.cardLevelExcel.param3,
                casterIndex = usecardInput.casterIndex
            };
            CreateNPCAtPosDA createNPCAtPosDA = new CreateNPCAtPosDA(usecardInput.targetSlot, new TrapFreezeNPC((int)this.cardLevelExcel.param1, (int)this.cardLevelExcel.param2, damageData), usecardInput.casterIndex, 1);
            createNPCAtPosDA.ExcuteOutside(battleModel);
        }
    }
}
