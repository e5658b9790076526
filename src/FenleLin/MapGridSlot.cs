/*
 * Represents one board cell. Its coordinate and effect are serialized, while the NPC, building,
 * neighbor table and ring links are runtime state filled in by the owning map. The interaction
 * hooks each build a new list of display actions by asking the slot effect and then the NPC,
 * skipping whichever is absent and any null list either returns. Each hook returns a list;
 * OnTurnStart alone can return null, for a missing or mismatched slot. Other helpers pick a turn
 * direction from the existing neighbors, order slots by coordinate, and find the players standing
 * on the slot.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

namespace FenleLin
{
    //
    // For client order
    //
    [ProtoContract]
    public class MapGridSlot : IPlayerInteract
    {
        [ProtoMember(10)]
        public int x;
        [ProtoMember(20)]
        public int y;
        [ProtoMember(30)]
        public MapSlotEffectBase slotEffect;

        /// <summary>
        /// Runtime-only fields: not serialized, and shared by reference between a slot and its
        /// Clone.
        /// </summary>
        public NPCBase slotNPC;
        public BuildingBase building;
        /// <summary>
        /// Keyed by grid direction and holding only neighbors that exist; both constructors start
        /// it empty.
        /// </summary>
        public Dictionary<EDirection, MapGridSlot> neighborSlot;
        public MapGridSlot clockwiseSlot;
        public MapGridSlot counterClockwiseSlot;

        public EBattleModelType modelType;


        public MapGridSlot()
        {
            this.neighborSlot = new Dictionary<EDirection, MapGridSlot>();
        }

        public MapGridSlot(int x, int y, MapSlotEffectBase slotEffect)
        {
            this.x = x;
            this.y = y;
            this.slotEffect = slotEffect;
            this.neighborSlot = new Dictionary<EDirection, MapGridSlot>();
        }

        public MapSlotCoordinate GetCoordinate
        {
            get
            {
                return new MapSlotCoordinate()
                {
                    x = this.x,
                    y = this.y
                };
            }
        }

        public override string ToString()
        {
            return string.Format("({0},{1})", this.x, this.y);
        }

        public MapGridSlot Clone()
        {
            // Shallow copy: the effect, NPC, building, neighbor dictionary and ring links all stay
            // shared with the source.
            MapGridSlot clone = (MapGridSlot)this.MemberwiseClone();
            return clone;
        }

        //----------------------------------------------
        // Interface
        //----------------------------------------------  
        public List<DisplayActionBase> OnPlayerMoveThrough(PlayerBase player, BattleModel model)
        {
            // Effect actions come before NPC actions in the result. Unlike the stay triggers,
            // passing through is not gated by player flags.
            List<DisplayActionBase> result = new List<DisplayActionBase>();

            if (this.slotEffect != null)
            {
                List<DisplayActionBase> addActions = this.slotEffect.OnPlayerMoveThrough(player, model);
                if (addActions != null)
                {
                    result.AddRange(addActions);
                }
            }
            if (this.slotNPC != null)
            {
                List<DisplayActionBase> addActions = this.slotNPC.OnPlayerMoveThrough(player, model);
                if (addActions != null)
                {
                    result.AddRange(addActions);
                }
            }

            return result;
        }

        public List<DisplayActionBase> OnPlayerStayTriggerNPC(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> result = new List<DisplayActionBase>();

            // When the player's GetAbleToTriggerNPC is false, the result is an empty list.
            if (this.slotNPC != null && player.GetAbleToTriggerNPC())
            {
                List<DisplayActionBase> addActions = this.slotNPC.OnPlayerStayTriggerNPC(player, model);
                if (addActions != null)
                {
                    result.AddRange(addActions);
                }
            }

            return result;
        }

        public List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> result = new List<DisplayActionBase>();

            // Gated by GetAbleToTriggerGrid; the NPC is not consulted here.
            if (this.slotEffect != null && player.GetAbleToTriggerGrid())
            {
                List<DisplayActionBase> addActions = this.slotEffect.OnPlayerStayTriggerGrid(player, model);

                if (addActions != null)
                {
                    result.AddRange(addActions);
                }
            }

            return result;
        }

        public List<DisplayActionBase> OnPlayerBeside(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> result = new List<DisplayActionBase>();

            // Only the two bomb NPC types react to an adjacent player. With no NPC, the
            // null-conditional comparisons are false.
            if (this.slotNPC?.GetNPCType() == ENPCType.BasicBomb || this.slotNPC?.GetNPCType() == ENPCType.BombSuper)
            {
                result.AddRange(this.slotNPC.OnNPCExplosion(this, model));
            }

            return result;
        }

        public List<DisplayActionBase> OnTurnStart(MapGridSlot slot, BattleModel model, int ownerPlayerId)
        {
            // Returns null, not an empty list, when given no slot or a slot at a different
            // coordinate, so callers must check for null.
            if (slot == null)
                return null;
            if (slot.x != this.x || slot.y != this.y)
                return null;

            List<DisplayActionBase> result = new List<DisplayActionBase>();
            if (this.slotEffect != null)
            {
                List<DisplayActionBase> addActions = this.slotEffect.OnTurnStart(this, model, ownerPlayerId);
                if (addActions != null)
                {
                    result.AddRange(addActions);
                }
            }
            if (this.slotNPC != null)
            {
                List<DisplayActionBase> addActions = this.slotNPC.OnTurnStart(this, model, ownerPlayerId);
                if (addActions != null)
                {
                    result.AddRange(addActions);
                }
            }

            return result;
        }

        public EDirection GetRightHandSideDirection(EDirection currentDirection)
        {
            // Turns right only if a neighbor exists on that side; otherwise the current direction
            // is kept.
            if (this.neighborSlot.ContainsKey(currentDirection.GetRightHandSideDirection()))
            {
                return currentDirection.GetRightHandSideDirection();
            }
            else
            {
                return currentDirection;
            }
        }

        public EDirection GetLeftHandSideDirection(EDirection currentDirection)
        {
            // Mirror of the right-hand rule: turns left only if a neighbor exists there.
            if (this.neighborSlot.ContainsKey(currentDirection.GetLeftHandSideDirection()))
            {
                return currentDirection.GetLeftHandSideDirection();
            }
            else
            {
                return currentDirection;
            }
        }

        public static int CompareSlot(MapGridSlot posA, MapGridSlot posB)
        {
            // Orders by x, then by y: (1,9) sorts before (2,0), and (3,1) before (3,4). Its
            // signature fits List.Sort's Comparison delegate.
            return (posA.x == posB.x ? posA.y.CompareTo(posB.y) : posA.x.CompareTo(posB.x));
        }

        public PlayerBase GetPlayerOnSlot(BattleModel model)
        {
            //get all player
            //check if anyone in same grid
            //return player or null
            var players = model.players;
            foreach (var player in players)
            {
                // Compares by reference and returns the first match, so only a player whose
                // currentSlot is this very instance counts.
                if(player.currentSlot == this)
                {
                    return player;
                }
            }
            return null;
        }

        public List<PlayerBase> GetPlayersOnSlot(BattleModel model)
        {
            //get all player
            //check if anyone in same grid
            //return players on this grid
            var players = model.players;
            List<PlayerBase> playersOnSlot = new List<PlayerBase>();
            foreach (var player in players)
            {
                // Compares GetCoordinate values rather than slot instances; each player needs a
                // non-null currentSlot.
                if (player.currentSlot.GetCoordinate == GetCoordinate)
                {
                    playersOnSlot.Add(player);
                }
            }
            return playersOnSlot;
        }
        
        public List<DisplayActionBase> OnPlayerStayTriggerGridAI(PlayerBase player, BattleModel model)
        {
            // Same as OnPlayerStayTriggerGrid, but asks the effect's AI variant.
            List<DisplayActionBase> result = new List<DisplayActionBase>();

            if (this.slotEffect != null && player.GetAbleToTriggerGrid())
            {
                List<DisplayActionBase> addActions = this.slotEffect.OnPlayerStayTriggerGridAIUse(player, model);

                if (addActions != null)
                {
                    result.AddRange(addActions);
                }
            }

            return result;
        }
    }
}
