/*
 * Gives the player param1 mana when they stop on a map slot whose effect is a card-gaining effect.
 */
using Dorvimex.Game.Entity;

using System.Collections.Generic;

namespace FenleLin
{
    public class BigGamester_PassiveBuff : CharacterPassiveBuffBase
    {
        int mana;
        public BigGamester_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            mana = (int)cardLevel.param1;
        }

        public override List<DisplayActionBase> OnStaySlot(PlayerBase player, MapSlotCoordinate coordinate, BattleModel model)
        {
            List<DisplayActionBase> returnList = new List<DisplayActionBase>();
            var slot = model.mapData.getSlot(coordinate.x, coordinate.y);

            // IsSubclassOf is strict, so a slot whose effect is exactly MapSlotEffect_GainCardBase
            // does not count, while any derived effect does.
            if (slot.slotEffect.GetType().IsSubclassOf(typeof(MapSlotEffect_GainCardBase)))
            {
                ModifyManaDA modifyMana = new ModifyManaDA(player.playerIndex, mana, EModifyManaSourceType.CharSkill, false, false);
                returnList.Add(modifyMana);

            }

            return returnList;
        }
    }
}
