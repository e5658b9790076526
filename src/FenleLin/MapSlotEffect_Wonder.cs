/*
 * Serves as the map slot effect that links a grid slot to a wonder sundry object by ID. A player
 * staying on the slot resolves the wonder and, unless the wonder's owner is asleep-walking or
 * frozen while that rule is enabled, delegates to the wonder's own stay logic. The AI variant
 * resolves the wonder the same way but gathers actions from WonderActionGetter, including
 * automatic level-ups. GetSlotEffectPoint scores the slot for the AI from the wonder's state, its
 * owner and whether the target can afford the build cost.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 地图格奇迹效果
    /// </summary>
    [ProtoContract]
    public class MapSlotEffect_Wonder : MapSlotEffectBase
    {
        #region public fields
        /// <summary>
        /// Serialized under tag 1001; this ID is the only link to the wonder, which is looked up
        /// again on each call.
        /// </summary>
        [ProtoMember(1001)]
        public int linkWonderId;            // 关联的奇迹ID
        #endregion

        #region public methods
        /// <summary>
        /// protobuf-net uses a parameterless constructor to create instances during
        /// deserialization.
        /// </summary>
        public MapSlotEffect_Wonder()
        {

        }

        public override List<DisplayActionBase> OnPlayerStayTriggerGrid(PlayerBase player, BattleModel model)
        {
            // 检查对应的奇迹是否存在,不存在直接返回空,当然前提是状态已经设置为空
            SundryObjectBase wonder = model.mapData.GetSundryObject(linkWonderId);
            // A missing wonder yields an empty list rather than null.
            if (wonder == null)
            {
                return new List<DisplayActionBase>();
            }

            // 检查是否是奇迹类型
            WonderSundry wonderSundry = null;
            try
            {
                // A linked object that isn't a WonderSundry throws an InvalidCastException here,
                // which is caught and turns into an empty result.
                wonderSundry = (WonderSundry)wonder;
            }
            catch (System.Exception)
            {
                return new List<DisplayActionBase>();
            }

            // 检查这个奇迹的拥有者是否被冰冻或梦游
            if (GameDefinitions.Instance.DOES_WONDER_EFFECT_BY_OWNER_CC)
            {
                var ownerPlayer = model.getPlayer(wonderSundry.ownerPlayer);
                List<Type> typeList = new List<Type>() { typeof(SleepWalkBuff), typeof(FreezeBuff) };
                // If there is no owner player, the check is skipped and the wonder still acts.
                if (ownerPlayer != null)
                {
                    foreach (var value in ownerPlayer.buffCarrier.buffDictionary.Values)
                    {
                        if (typeList.Contains(value.GetType()))
                        {
                            return new List<DisplayActionBase>();
                        }
                    }
                }
            }


            return wonderSundry.OnPlayerStay(player, model);
        }

        public override float GetSlotEffectPoint(BattleModel battleModel, int targetID, AIPlayerData aIPlayerData)
        {
            // 检查对应的奇迹是否存在,不存在直接返回空,当然前提是状态已经设置为空
            float returnPoint = 0f;
            // Anything other than a resolvable wonder scores 0.
            SundryObjectBase sundry = battleModel.mapData.GetSundryObject(linkWonderId);
            WonderSundry wonderSundry = null;
            if (sundry != null && sundry.GetType().IsAssignableFrom(typeof(WonderSundry)))
            {
                wonderSundry = (WonderSundry)sundry;
            }
            else
            {
                return returnPoint;
            }
            
            // 计算奇迹升级状态
            bool isManaEnough = battleModel.getPlayer(targetID).currentMana >= GameDefinitions.Instance.BATTLE_WONDER_NEW_COST;
            if (wonderSundry.wonderType == EWonderType.Empty)
            {
                // 新建一个奇迹
                // 则计算消耗魔术币后能否建造
                if (isManaEnough)
                {
                    // An empty wonder slot scores 200 when the target can pay for a new wonder,
                    // otherwise 0.
                    returnPoint += 200f;
                }
                else
                {
                    // 没钱就没感觉..
                }
            }
            else
            {
                // 检查奇迹是自己的还是对方的
                if (wonderSundry.ownerPlayer == targetID)
                {
                    // 自己的奇迹
                    switch (wonderSundry.level)
                    {
                        // Own wonders score 60, 120 or 180 by level, plus 40 at levels 1 and 2
                        // when mana covers the cost. For example, an own level-2 wonder with
                        // enough mana scores 160.
                        case 1:
                            returnPoint += 60 + (isManaEnough ? 40 : 0);
                            break;
                        case 2:
                            returnPoint += 120 + (isManaEnough ? 40 : 0);
                            break;
                        case 3:
                            // A level-3 Athens wonder of one's own adds nothing.
                            if (wonderSundry.wonderType != EWonderType.Athens)
                            {
                                returnPoint += 180f;
                            }
                            break;
                    }
                }
                else
                {
                    // 对方奇迹
                    switch (wonderSundry.level)
                    {
                        // Wonders owned by someone else score negatively, scaled by level: -60,
                        // -120 or -180.
                        case 1:
                            returnPoint += -60f;
                            break;
                        case 2:
                            returnPoint += -120f;
                            break;
                        case 3:
                            returnPoint += -180f;
                            break;
                    }
                }
            }
            // Levels outside 1 to 3 fall through every switch and leave the score at 0.
            return returnPoint;
        }


        public override List<DisplayActionBase> OnPlayerStayTriggerGridAIUse(PlayerBase player, BattleModel model)
        {
            // 检查对应的奇迹是否存在,不存在直接返回空,当然前提是状态已经设置为空
            SundryObjectBase wonder = model.mapData.GetSundryObject(linkWonderId);
            if (wonder == null)
            {
                return new List<DisplayActionBase>();
            }

            // 检查是否是奇迹类型
            WonderSundry wonderSundry = null;
            try
            {
                wonderSundry = (WonderSundry)wonder;
            }
            catch (System.Exception)
            {
                return new List<DisplayActionBase>();
            }

            // 检查这个奇迹的拥有者是否被冰冻或梦游
            if (GameDefinitions.Instance.DOES_WONDER_EFFECT_BY_OWNER_CC)
            {
                // The owner lookup and crowd-control check match OnPlayerStayTriggerGrid, so both
                // paths block under the same conditions.
                var ownerPlayer = model.getPlayer(wonderSundry.ownerPlayer);
                List<Type> typeList = new List<Type>() { typeof(SleepWalkBuff), typeof(FreezeBuff) };
                if (ownerPlayer != null)
                {
                    foreach (var value in ownerPlayer.buffCarrier.buffDictionary.Values)
                    {
                        if (typeList.Contains(value.GetType()))
                        {
                            return new List<DisplayActionBase>();
                        }
                    }
                }
            }
            List<DisplayActionBase> returnActionList = new List<DisplayActionBase>();
            // The regular stay actions come first, followed by the AI's automatic level-up actions
            // for the same wonder.
            returnActionList.AddRange(WonderActionGetter.Instance.OnStay(player, model, wonderSundry));
            returnActionList.AddRange(WonderActionGetter.Instance.OnStay_AI_AutoLevelUp(player, model, wonderSundry));
            return returnActionList;
        }

        #endregion
    }
}
