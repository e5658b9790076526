/*
 * Defines the base NPC class for objects on map slots. Every hook returns a list of display
 * actions, except that the move-through and stay hooks return null by default, so callers have to
 * handle null. The two removal hooks, OnNPCClear and OnNPCExplosion, emit an NPCRemoveDA only the
 * first time, because both check and set the shared hasRemoved flag. Clone is a shallow
 * MemberwiseClone that subclasses can deepen, and GetRealDesc returns the description unchanged
 * unless a subclass fills in values.
 */
using System;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// NPC基类
    /// </summary>
    public abstract class NPCBase : IPlayerInteract
    {
        #region public properties
        public virtual ENPCType npcType
        {
            // Subclasses override this; GetNPCType simply returns it.
            get { return ENPCType.Other; }
        }

        #endregion

        #region public fields
        // 放置NPC的玩家(有些NPC的效果要区分玩家,如箭塔)
        public PlayerBase ownerPlayer;                  // 放置NPC的玩家
        /// <summary>
        /// Identifies the NPC in removal and notification actions.
        /// </summary>
        public int npcID;                   
        /// <summary>
        /// Shared guard for every removal path, including BasicBombNPC.BombExplore and chain
        /// reactions. Once true, later clear or explosion calls add no removal action.
        /// </summary>
        public bool hasRemoved;             // 是否已经从地图格子上移除
        public EBattleModelType modelType;  // 模型类型
        
        public int level = 1; // NPC等级,目前雅典奥运会需要用到.

        #endregion
        public NPCBase()
        {
            hasRemoved = false;
        }

        #region public methods
        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void init() { }

        /// <summary>
        /// 回合开始时的效果
        /// </summary>
        /// <param name="model"></param>
        public virtual List<DisplayActionBase> OnTurnStart(MapGridSlot currentPos, BattleModel model, int ownerPlayerId)
        {
            // The default turn-start result is one TurnStart notification; subclasses may replace
            // it with expiry or explosion results.
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();
            NPCNotifyDA notify = new NPCNotifyDA(npcID, this, ENPCNotifyType.TurnStart);
            actionList.Add(notify);

            return actionList;
        }

        /// <summary>
        /// 角色通过地图格后的效果
        /// </summary>
        /// <param name="player"></param>
        /// <param name="model"></param>
        public virtual List<DisplayActionBase> OnPlayerMoveThrough(PlayerBase player, BattleModel model)
        {
            // Returns null rather than an empty list when the NPC has no effect.
            return null;
        }


        

        /// <summary>
        /// 角色停留于地图格上的效果
        /// </summary>
        /// <param name="player"></param>
        /// <param name="model"></param>
        public virtual List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            return null;
        }

        /// <summary>
        /// 角色停留于地图格时碰到NPC的效果
        /// </summary>
        /// <param name="player"></param>
        /// <param name="model"></param>
        public virtual List<DisplayActionBase> OnPlayerStayTriggerNPC(PlayerBase player, BattleModel model)
        {
            return null;
        }

        /// <summary>
        /// 被直接消灭时的效果
        /// </summary>
        /// <param name="model"></param>
        public virtual List<DisplayActionBase> OnNPCClear(MapGridSlot currentPos, BattleModel model)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();
            if (!hasRemoved)
            {
                // Removal by clearing; a second call returns an empty list.
                actionList.Add(new NPCRemoveDA(currentPos.x, currentPos.y, npcID, ENPCRemoveMethod.Clear));
                hasRemoved = true;
            }
            return actionList;
        }

        /// <summary>
        /// 爆炸消灭其他NPC时的效果
        /// </summary>
        /// <param name="model"></param>
        public virtual List<DisplayActionBase> OnNPCExplosion(MapGridSlot currentPos, BattleModel model)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();
            if (!hasRemoved)
            {
                // Same as OnNPCClear but tagged as an explosion removal, which gods and bombs use
                // when they expire.
                actionList.Add(new NPCRemoveDA(currentPos.x, currentPos.y, npcID, ENPCRemoveMethod.Explosion));
                hasRemoved = true;
            }

            return actionList;

        }

        protected AbstractRichCardBase GetCardByID(int id,PlayerBase player)
        {
            // Looks the card up in the given player's cards.
            return player.GetPlayerCardByID(id);
        }


        public virtual string GetModelName()
        {
            // Uses the runtime type, so a banana NPC reports "BananaNPC".
            Type t = this.GetType();
            return t.Name;
        }

        public virtual NPCBase Clone()
        {
            // Shallow copy: reference fields such as ownerPlayer are shared with the original.
            object objTo = this.MemberwiseClone();
            NPCBase npcBase = (NPCBase)objTo;
            return npcBase;
        }
        #endregion
        public ENPCType GetNPCType()
        {
            return npcType;
        }

        public override string ToString()
        {
            // For example, "[npcType = Banana, npcID = 7]".
            return string.Format("[npcType = {0}, npcID = {1}]", npcType, npcID);
        }

        public virtual string GetRealDesc(string desc)
        {
            // Default: no placeholders are filled.
            return desc;
        }
    }
}
