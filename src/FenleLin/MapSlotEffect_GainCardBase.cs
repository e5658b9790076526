/*
 * Abstract slot effect that hands one specific card to the player who stops on the slot, with the
 * card ID fixed by each subclass constructor.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace FenleLin
{
    [ProtoInclude(7, typeof(MapSlotEffect_GainBombCard))]
    [ProtoInclude(8, typeof(MapSlotEffect_GainFireTrapCard))]
    [ProtoInclude(9, typeof(MapSlotEffect_GainMissileCard))]
    [ProtoInclude(10, typeof(MapSlotEffect_GainPoisonCard))]
    [ProtoInclude(17, typeof(MapSlotEffect_GainTakeMoneyCard))]
    [ProtoContract]
    public abstract class MapSlotEffect_GainCardBase : MapSlotEffectBase
    {
        /// <summary>
        /// Set once by the constructor from a GameDefinitions card ID.
        /// </summary>
        public int gainCardId;

        public MapSlotEffect_GainCardBase(int gainCardId)
        {
            this.gainCardId = gainCardId;
        }

        #region  mapSlotEffectBase interface
        public override List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> displayLink = new List<DisplayActionBase>();

            // The card is fetched from the model only to read its level from cardLevelExcel, which
            // the gain action carries alongside the ID.
            AbstractRichCardBase cardBase = model.GetArenaSlotCard(gainCardId);

            displayLink.Add(new GainOneCardDA(player.playerIndex, gainCardId, cardBase.cardLevelExcel.cardLevel, ECardGetType.Block));
            return displayLink;
        }
        #endregion
    }
}
