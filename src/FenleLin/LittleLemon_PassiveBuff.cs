/*
 * A character passive that counts every card its owner uses. Each time the count reaches param1,
 * it queues a heal of param2 to the owner and starts counting again.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace FenleLin
{
    public class LittleLemon_PassiveBuff : CharacterPassiveBuffBase
    {
        private int cardCount;

        private int gainLife;

        private int rememberCardCount;

        public LittleLemon_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.cardCount = (int)cardLevel.param1;
            this.gainLife = (int)cardLevel.param2;
        }

        public override List<DisplayActionBase> OnUseCard(PlayerBase player, int cardID, BattleModel model, bool isFromDeck)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();
            // Every use counts, whatever the card or its source.
            rememberCardCount++;
            // Example: with cardCount 3, the heal fires on the 3rd, 6th and 9th use. With
            // cardCount 0 or 1, the check passes on every use.
            if (rememberCardCount >= cardCount)
            {
                DamageData damageData = new DamageData()
                {
                    damageType = EDamageType.Heal,
                    originValue = gainLife,
                    canBeAmplifie = true,
                    canBeDefense = false,
                    casterIndex = player.playerIndex,
                };
                ReceiveDamageDA subAction = new ReceiveDamageDA(player.playerIndex, damageData, string.Empty);
                actions.Add(subAction);
                // The count is reset after the heal so the next cycle starts from zero.
                rememberCardCount = 0;
            }

            return actions;
        }
    }

}
