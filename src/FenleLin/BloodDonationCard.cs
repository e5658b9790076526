/*
 * Damages the caster by param1 and adds a TurnEndModifyManaBuff, built from 1 and param2, to the
 * target player, returning both as display actions.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class BloodDonationCard : AbstractRichCardBase
    {
        public BloodDonationCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);

            // canBeAmplifie and canBeDefense are both false, so the damage request carries the raw
            // param1 value; for example, param1 = 3 asks for 3.
            DamageData personDamageData = new DamageData{damageType = EDamageType.NormalDamage, originValue = (int)this.cardLevelExcel.param1, damageSource = EDamageSourceType.Other, canBeAmplifie = false, canBeDefense = false,casterIndex = input.casterIndex};
            ReceiveDamageDA personDamageA = new ReceiveDamageDA(input.casterIndex, personDamageData, string.Empty);
            dabsToReturn.Add(personDamageA);

            PlayerBase targetPlayer = controller.dataModel.getPlayer(input.targetPlayerIndex);
            // int.MinValue is passed as the last AddBuff argument, and the returned buff actions
            // are appended after the self-damage action.
            List<DisplayActionBase> buffActions = targetPlayer.buffCarrier.AddBuff(new TurnEndModifyManaBuff(1, (int)this.cardLevelExcel.param2), controller.dataModel, int.MinValue);
            dabsToReturn.AddRange(buffActions);

            return dabsToReturn;
        }
    }
}
