/*
 * Places a BombSuperNPC on the target slot, carrying Bomb-source damage of param1, the card's
 * area, and a third constructor argument of 3. useThisCard returns the placement as a
 * CreateNPCAtPosDA. PreExecuteAtModel builds an identical action and executes it immediately on a
 * BattleModel.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class BombSuperCard : AbstractRichCardBase
    {
        public BombSuperCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);

            DamageData bombDamageData = new DamageData{damageType = EDamageType.NormalDamage, damageSource = EDamageSourceType.Bomb, originValue = (int)cardLevelExcel.param1, casterIndex = input.casterIndex};
            // The NPC object is built here, but placement happens only when the CreateNPCAtPosDA
            // is run; the caster index is passed along with it.
            CreateNPCAtPosDA createNPCAtPosDA = new CreateNPCAtPosDA(input.targetSlot, new BombSuperNPC(bombDamageData, this.GetArea(), 3), input.casterIndex);
            dabsToReturn.Add(createNPCAtPosDA);

            return dabsToReturn;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            PlayerBase currentPlayer = battleModel.getPlayer(usecardInput.casterIndex);
            MapSlotCoordinate slotCoordinate = usecardInput.targetSlot;
            DamageData bombDamageData = new DamageData { damageType = EDamageType.NormalDamage, damageSource = EDamageSourceType.Bomb, originValue = (int)this.cardLevelExcel.param1, casterIndex = usecardInput.casterIndex };
            // A fresh BombSuperNPC is constructed here and not shared with useThisCard, so each
            // path works on its own instance.
            CreateNPCAtPosDA createNPCAtPosDA = new CreateNPCAtPosDA(usecardInput.targetSlot, new BombSuperNPC(bombDamageData, this.GetArea(), 3), usecardInput.casterIndex);
            createNPCAtPosDA.ExcuteOutside(battleModel);
        }
    }
}
