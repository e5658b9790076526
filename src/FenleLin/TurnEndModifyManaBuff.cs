/*
 * A positive buff lasting roundCount turns. At each turn end it emits a mana change for its owner
 * by the stored amount, sourced as TurnEnd, with both trailing flags false.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class TurnEndModifyManaBuff : AbilityBuffBase
    {
        private int mana;
        public TurnEndModifyManaBuff(int _roundCount, int mana) : base()
        {
            roundCount = _roundCount;
            this.mana = mana;

            buffType = EBuffType.TurnEndModifyMana;
            this.utilityType = EBuffUtilityType.Positive;
        }

        public override List<DisplayActionBase> OnTurnEnd(BattleModel model)
        {
            var das = new List<DisplayActionBase>();

            das.Add(new ModifyManaDA(buffCarrier.ownerPlayer.playerIndex, mana, EModifyManaSourceType.TurnEnd, false, false));

            return das;
        }
    }
}
