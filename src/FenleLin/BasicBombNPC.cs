/*
 * Implements a timed bomb NPC that explodes when its countdown ends or when a player stays on it,
 * and that sets off other NPCs inside its blast range. BombExplore runs the explosion only once
 * per bomb: it wraps the area damage and its own removal in a Bomb_GroupDA, marks itself removed,
 * and then recurses into bombs in range or calls OnNPCExplosion on other NPCs in range. All
 * results come back as one flat list of display actions. Subclasses change the explosion look
 * through the virtual triggerEvent and onlyCreateMiddleSmoke properties.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class BasicBombNPC : NPCBase
    {
        #region public fields
        /// <summary>
        /// Damage template; its casterIndex decides who is credited when the bomb goes off by
        /// itself.
        /// </summary>
        public DamageData damageData;           // 伤害
        /// <summary>
        /// Range handed both to ExplosionComputer for the damage area and to MapDistanceComputer
        /// for the chain-reaction slots.
        /// </summary>
        public DistanceStruct distanceStruct;   // 影响距离范围
        /// <summary>
        /// Counts down in OnTurnStart; the bomb explodes once it reaches 0 or below.
        /// </summary>
        public int aliveTurns;                  // 炸弹存在时长
        #endregion

        public BasicBombNPC(DamageData damageData, DistanceStruct distanceStruct, int aliveTurns = 3)
        {
            this.damageData = damageData;
            this.distanceStruct = distanceStruct;
            this.aliveTurns = aliveTurns;
        }

        public override ENPCType npcType
        {
            get { return ENPCType.BasicBomb; }
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy, so damageData is cloned separately and the copy's
        /// damage changes don't reach the original. Other reference fields, such as ownerPlayer,
        /// stay shared.
        /// </summary>
        public override NPCBase Clone()
        {
            object objTo = this.MemberwiseClone();
            BasicBombNPC basicBombNPC = (BasicBombNPC)objTo;
            basicBombNPC.damageData = damageData.Clone();
            return basicBombNPC;
        }


        #region BombExplode
        /// <summary>
        /// Passed through to ExplosionComputer.getExplosionDAList; the basic bomb returns false.
        /// </summary>
        public virtual bool onlyCreateMiddleSmoke
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Event type given to the explosion actions; subclasses swap it for a different blast.
        /// </summary>
        public virtual TriggerEvent triggerEvent
        {
            get
            {
                return TriggerEvent.SmallBoom;
            }
        }

        /// <summary>
        /// 回合开始时减少存在时长
        /// </summary>
        /// <param name="currentPos"></param>
        /// <param name="model"></param>
        public override List<DisplayActionBase> OnTurnStart(MapGridSlot currentPos, BattleModel model, int ownerPlayerId)
        {
            // The countdown advances only on the matching turn-start call. An ownerless bomb
            // counts down on calls with a negative ownerPlayerId, and an owned bomb only on calls
            // carrying its owner's playerIndex. With the default of 3, the third matching call
            // takes aliveTurns to 0 and the bomb explodes.
            bool doNeedDecreaseTurns = false;
            if (ownerPlayer == null && ownerPlayerId < 0)
            {
                doNeedDecreaseTurns = true;
            }
            if (ownerPlayer != null && ownerPlayer.playerIndex == ownerPlayerId)
            {
                doNeedDecreaseTurns = true;
            }

            if (doNeedDecreaseTurns)
            {
                aliveTurns = aliveTurns - 1;
                if (aliveTurns <= 0)
                {
                    // The explosion list replaces the base turn-start notification instead of
                    // being added to it.
                    return OnNPCExplosion(currentPos, model);
                }
            }

            return base.OnTurnStart(currentPos, model, ownerPlayerId);
        }

        /// <summary>
        /// 经过的玩家踩到时,立即爆炸
        /// </summary>
        /// <param name="player"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public override List<DisplayActionBase> OnPlayerStayTriggerNPC(PlayerBase player, BattleModel model)
        {
            // Explodes at the player's slot, which is the slot the bomb sits on.
            return OnNPCExplosion(player.currentSlot, model);
        }

        /// <summary>
        /// 爆炸消灭其他NPC时的效果
        /// </summary>
        /// <param name="model"></param>
        public override List<DisplayActionBase> OnNPCExplosion(MapGridSlot currentPos, BattleModel model)
        {
            // A self-triggered explosion is credited to the damage caster and marked as not
            // ignited.
            return BombExplore(currentPos, model, damageData.casterIndex, false);
        }

        /// <summary>
        /// 炸弹爆炸，其他炸弹会连环爆炸
        /// </summary>
        /// <param name="model"></param>
        public virtual List<DisplayActionBase> BombExplore(MapGridSlot currentPos, BattleModel model, int casterIndex, bool isIgnited)
        {
            List<DisplayActionBase> actionList = new List<DisplayActionBase>();

            // hasRemoved guards against a second explosion. It is set before the chain scan, so
            // when this bomb falls inside a neighbour's range during recursion it is skipped and
            // the recursion cannot loop back.
            if (!hasRemoved)
            {
                // 生成范围伤害表演
                var damageDALIst = ExplosionComputer.getExplosionDAList(model, currentPos, EDirection.Middle, distanceStruct, damageData, triggerEvent, casterIndex, isIgnited, onlyCreateMiddleSmoke);
                // 触发该炸弹的玩家
                TriggerNPCDA triggerNPCDA = null;
                // Picks the player credited with the trigger. A player found on any neighbouring
                // slot overwrites one on the bomb's own slot, because the loop below reassigns
                // triggerNPCDA; with neither, the caster is used.
                if (currentPos.GetPlayerOnSlot(model) != null)
                {
                    triggerNPCDA = new TriggerNPCDA(currentPos.GetPlayerOnSlot(model).playerIndex, this, !isIgnited);
                }
                foreach (var nbSlot in currentPos.neighborSlot.Values)
                {
                    if (nbSlot.GetPlayerOnSlot(model) != null)
                    {
                        triggerNPCDA = new TriggerNPCDA(nbSlot.GetPlayerOnSlot(model).playerIndex, this, !isIgnited);
                        break;
                    }
                }
                if (triggerNPCDA == null)
                {
                    triggerNPCDA = new TriggerNPCDA(casterIndex, this, !isIgnited);
                }
                actionList.Add(triggerNPCDA);

                // 移除当前NPC
                var npcRemove = new NPCRemoveDA(currentPos.x, currentPos.y, npcID, ENPCRemoveMethod.Explosion);
                // The removal joins the damage list, so it plays inside the same bomb group as the
                // blast.
                damageDALIst.Add(npcRemove);

                // 创建爆炸范围的组件
                var bombGroup = new Bomb_GroupDA(currentPos.x, currentPos.y, damageDALIst);
                actionList.Add(bombGroup);

                hasRemoved = true;
            }

            // 获取该爆炸炸弹的能引发爆炸的格子
            List<MapGridSlot> posList = MapDistanceComputer.GetAllowPosition(model.mapData, currentPos.GetCoordinate,
                                                EDirection.Middle, distanceStruct);

            // 迭代引发NPC的爆炸
            foreach (MapGridSlot mapSlot in posList)
            {
                // 判断是否存在可爆炸引爆的实体NPC
                if (mapSlot.slotNPC != null && (!mapSlot.slotNPC.hasRemoved))
                {
                    List<DisplayActionBase> newDAList = null;
                    // Chained bombs, BombSuper included since it derives from BasicBombNPC, go
                    // through BombExplore with this explosion's casterIndex and isIgnited, which
                    // keeps the credit for the whole chain on one player. Other NPCs use their own
                    // OnNPCExplosion.
                    if (mapSlot.slotNPC.GetNPCType() == ENPCType.BasicBomb || mapSlot.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        newDAList = ((BasicBombNPC)mapSlot.slotNPC).BombExplore(mapSlot, model, casterIndex, isIgnited);
                    }
                    else
                    {
                        newDAList = mapSlot.slotNPC.OnNPCExplosion(mapSlot, model);
                    }
                    
                    // Null is checked because some NPC hooks return null instead of an empty list.
                    if (newDAList != null)
                    {
                        actionList.AddRange(newDAList);
                    }
                }
            }
            return actionList;
        }

        public override string GetRealDesc(string desc)
        {
            // As in the ownerless case of other NPCs, missing ownership means 100 percent for both
            // attack ratios, applied to a clone.
            DamageData copye = damageData.Clone();
            if (ownerPlayer != null)
            {
                copye.attackPercentage = ownerPlayer.GetAllRatio().attackPercentage;
                copye.baseAttackPercentage = ownerPlayer.GetAllRatio().baseAttackPercentage;
            }
            else
            {
                copye.attackPercentage = 100f;
                copye.baseAttackPercentage = 100f;
            }
            // The template gets {0} = remaining turns and {1} = final damage.
            return string.Format(desc, aliveTurns, copye.getFinalValue());
        }
        #endregion
    }
}
