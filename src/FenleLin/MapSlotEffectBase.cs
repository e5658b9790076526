/*
 * Defines the common base for effects attached to map slots. The battle calls its hooks when a
 * player passes through a slot, stops on it, or starts a turn, and each hook returns a list of
 * display actions to play. It also holds the AI scoring and description helpers. Every hook here
 * returns null or a neutral value, and subclasses override only the ones they need. The
 * ProtoInclude tags let protobuf-net serialize a slot's effect as its concrete subclass.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// Each tag number identifies one subclass in serialized data, so existing numbers must not be
    /// changed or reused.
    /// </summary>
    [ProtoInclude(1, typeof(MapSlotEffect_None))]

    [ProtoInclude(2, typeof(MapSlotEffect_AddMana))]

    [ProtoInclude(5, typeof(MapSlotEffect_Wonder))]

    [ProtoInclude(6, typeof(MapSlotEffect_RandomCard))]

    [ProtoInclude(7, typeof(MapSlotEffect_GainCardBase))]

    [ProtoInclude(11, typeof(MapSlotEffect_RandomTeleport))]

    [ProtoInclude(12, typeof(MapSlotEffect_Portal))]

    [ProtoInclude(13, typeof(MapSlotEffect_RandomGoodEvent))]

    [ProtoInclude(14, typeof(MapSlotEffect_RandomBadEvent))]

    [ProtoInclude(16, typeof(MapSlotEffect_RandomNPCBase))]

    [ProtoContract]
    public abstract class MapSlotEffectBase : IPlayerInteract
    {
        public MapSlotEffectBase()
        {
        }

        /// <summary>
        /// Can this effect be putted in slot?
        /// </summary>
        public static bool IsPuttableInMap
        {
            get { return true; }
        }

        /// <summary>
        /// The default hooks return null rather than an empty list, so a slot with no override
        /// yields no display actions.
        /// </summary>
        public virtual List<DisplayActionBase> OnPlayerMoveThrough(PlayerBase player, BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnPlayerStayTriggerNPC(PlayerBase player, BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            return null;
        }

        public virtual List<DisplayActionBase> OnTurnStart(MapGridSlot player, BattleModel model, int ownerPlayerId)
        {
            return null;
        }

        #region self functions
        //クローン
        public virtual MapSlotEffectBase Clone()
        {
            // MemberwiseClone makes a shallow copy, so reference fields such as lists stay shared
            // with the original.
            return (MapSlotEffectBase)MemberwiseClone();
        }

        /// <summary>
        /// can you use card on this slot?
        /// </summary>
        public virtual bool IsCardUsableOnSlot
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 点数評価
        /// </summary>
        public virtual float GetSlotEffectPoint(BattleModel battleModel, int targetID, AIPlayerData aIPlayerData)
        {
            return 0f;
        }
        public virtual float GetSlotEffectPointWhenNeighbor(BattleModel battleModel, int targetID, AIPlayerData aIPlayerData)
        {
            return 0f;
        }

        public virtual List<DisplayActionBase> OnPlayerStayTriggerGridAIUse(PlayerBase player, BattleModel model)
        {
            // The AI path reuses the normal stay trigger unless a subclass overrides this method.
            return OnPlayerStayTriggerGrid(player, model);
        }

        public virtual string GetRealDesc(string desc)
        {
            return desc;
        }
        #endregion
    }
}
