/*
 * Abstract base for slot effects that spawn NPCs: it serializes a list of NPC types, blocks card
 * use on the slot, and creates nothing at turn start.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// Tag 16 serializes the god-spawning subclass through this base.
    /// </summary>
    [ProtoInclude(16, typeof(MapSlotEffect_RandomGods))]
    [ProtoContract]
    public abstract class MapSlotEffect_RandomNPCBase : MapSlotEffectBase
    {
        [ProtoMember(10)]
        public List<ENPCType> npcTypes = new List<ENPCType>();
        public MapSlotEffect_RandomNPCBase()
        {

        }

        /// <summary>
        /// can you use card on this slot?
        /// </summary>
        public override bool IsCardUsableOnSlot
        {
            get
            {
                return false;
            }
        }

        public override List<DisplayActionBase> OnTurnStart(MapGridSlot player, BattleModel model, int ownerPlayerId)
        {
            //no npc while turn start
            return null;
        }
    }

}
