/*
 * Slot effect that gives the stopping player one card picked from four fixed card IDs using the
 * model's stored random value.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_RandomCard : MapSlotEffectBase
    {
        private List<int> randomCardList;
        public int currentIndex;

        public MapSlotEffect_RandomCard()
        {
            // List order fixes which index maps to which card, so reordering changes the result
            // for the same random value.
            randomCardList = new List<int>()
            {
                GameDefinitions.Instance.CARD_ID_BasicBomb,
                GameDefinitions.Instance.CARD_ID_Missile,
                GameDefinitions.Instance.CARD_ID_FireTrap,
                GameDefinitions.Instance.CARD_ID_Poison
            };
        }

        public override List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            // The index is the truncated product: a stored value of 0.6 gives (int)(2.4) = 2, the
            // fire trap card.
            currentIndex = (int)(model.storeRandomValue * randomCardList.Count);
            return new List<DisplayActionBase>()
            {
                new GainOneCardDA(player.playerIndex, randomCardList[currentIndex], ECardGetType.Block)
            };
        }
    }
}
