/*
 * Abstract slot effect that grants a fixed amount of mana when a player stops on the slot, with
 * the amount set by each subclass's constructor.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace FenleLin
{
    [ProtoInclude(2, typeof(MapSlotEffect_Add30Mana))]
    [ProtoInclude(3, typeof(MapSlotEffect_Add50Mana))]
    [ProtoInclude(4, typeof(MapSlotEffect_Add80Mana))]
    [ProtoContract]
    public abstract class MapSlotEffect_AddMana : MapSlotEffectBase
    {
        /// <summary>
        /// Serialized under tag 10, so the amount set by the subclass constructor is kept in
        /// serialized data.
        /// </summary>
        [ProtoMember(10)]
        private int mManaValue = 0;

        public MapSlotEffect_AddMana(int manaValue)
        {
            mManaValue = manaValue;
        }

        public int manaValue
        {
            get { return mManaValue; }
        }
        #region  mapSlotEffectBase interface
        public override List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> displayLink = new List<DisplayActionBase>();

            // Produces a single mana change for the stopping player, tagged as coming from
            // stepping on a slot.
            displayLink.Add(new ModifyManaDA(player.playerIndex, manaValue, EModifyManaSourceType.StepOnSlot));

            return displayLink;
        }
        #endregion
    }

}
