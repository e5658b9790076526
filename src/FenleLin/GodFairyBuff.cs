/*
 * A positive god buff that, at the start of each of its holder's turns, queues one mana change of
 * the fixed amount given at construction, tagged with the God source. No god-activation display is
 * queued.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace FenleLin
{
    public class GodFairyBuff : GodBuffBase
    {
        int mana;

        public GodFairyBuff(int casterIndex, int roundCount, int mana, bool isAdvanced = false) : base(roundCount, isAdvanced, casterIndex)
        {
            godKey = EGodType.Fairy;

            this.mana = mana;
            utilityType = EBuffUtilityType.Positive;
        }

        public override List<DisplayActionBase> OnTurnStart(BattleModel model)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();

            ModifyManaDA subAction = new ModifyManaDA(buffCarrier.ownerPlayer.playerIndex, mana, EModifyManaSourceType.God);

            actions.Add(subAction);

            return actions;
        }
    }
}
