/*
 * Gives the target player mana now and then adds a BlockFundBuff built from param1. The mana
 * amount is reduced by the rounds left on any BlockFunds buffs already on that player.
 */
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class CashAdvanceCard : AbstractRichCardBase
    {
        public CashAdvanceCard() : base()
        {
            
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);
            int manaGetFromCard = (int)cardLevelExcel.param1;
            PlayerBase targePlayer = controller.dataModel.getPlayer(input.targetPlayerIndex);
            foreach (AbilityBuffBase buff in targePlayer.buffCarrier.buffDictionary.Values)
            {
                if (buff.BuffType == EBuffType.BlockFunds)
                {
                    // Each existing BlockFunds buff subtracts its RoundCount. For example, param1
                    // = 3 with one such buff at 2 rounds leaves 1; the result can reach zero or go
                    // below.
                    manaGetFromCard -= buff.RoundCount;
                }
            }
            // Mana granted is BATTLE_GAIN_MANA_AT_TURN_START times the reduced count, while the
            // new buff below still uses the unreduced param1.
            dabsToReturn.Add(new ModifyManaDA(input.targetPlayerIndex, GameDefinitions.Instance.BATTLE_GAIN_MANA_AT_TURN_START * manaGetFromCard, EModifyManaSourceType.Card));
            List<DisplayActionBase> buffActions = targePlayer.buffCarrier.AddBuff(new BlockFundBuff((int)cardLevelExcel.param1), controller.dataModel, int.MinValue);
            dabsToReturn.AddRange(buffActions);

            return dabsToReturn;
        }
    }
}
