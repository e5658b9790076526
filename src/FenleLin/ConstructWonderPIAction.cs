/*
 * Player input for building, upgrading or declining a wonder. CheckAction resolves the player and
 * the sundry and accepts a declined build at once. Otherwise it needs enough mana for the level
 * cost and a legal step: an empty wonder may go to Empty at level 0 or to a non-empty type at
 * level 1, and a built wonder may only rise one level of the same type, up to 3. ExecuteAction
 * queues a mana deduction unless the build is declined, then a BuildWonderDA, then runs the
 * controller's stay-slot buff step for the cached player. All fields round-trip through the battle
 * record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using ProtoBuf;
using Facebook.Unity;

namespace FenleLin
{
    /// <summary>
    /// 建造或者提升城池的PIA
    /// </summary>
    [ProtoContract]
    public class ConstructWonderPIAction : PlayerInputActionBase
    {
        /// <summary>
        /// 城池所在的位置id,参看sundry id
        /// </summary>
        [ProtoMember(20)]
        public int wonderIndex;

        /// <summary>
        /// 需要建造的城池类别
        /// </summary>
        [ProtoMember(30)]
        public EWonderType targetWonderType;
        /// <summary>
        /// 建造的等级，参看EWonderType注释
        /// </summary>
        [ProtoMember(40)]
        public int targetLevel;

        /// <summary>
        /// 是不是取消建设
        /// </summary>
        [ProtoMember(50)]
        public bool isNotBuild;

        /// <summary>
        /// 是不是因为钱不够导致没有建成城池（理论上isNotBuild一定是true）
        /// </summary>
        [ProtoMember(60)]
        public bool manaNotEnoughToBuild;

        /// <summary>
        /// Cached by CheckAction and reused by ExecuteAction for the stay-slot buff step, so
        /// CheckAction has to run first on the same instance.
        /// </summary>
        PlayerBase player;

        /// <summary>
        /// Assigned only on the non-declined path, after the sundry type check has passed.
        /// </summary>
        WonderSundry wonder;

        ConstructWonderPIAction() { }

        public ConstructWonderPIAction(int playerIndex, int wonderIndex, EWonderType targetWonderType, int targetLevel,
            bool isNotBuild, bool manaNotEnoughToBuild = false) : base(playerIndex)
        {

            this.wonderIndex = wonderIndex;
            this.targetWonderType = targetWonderType;
            this.targetLevel = targetLevel;
            this.isNotBuild = isNotBuild;
            this.manaNotEnoughToBuild = manaNotEnoughToBuild;
        }

        public override bool requirePlayerIndex
        {
            get
            {
                return true;
            }
        }

        public override EBattleModelState AllowBreakState
        {
            get
            {
                return EBattleModelState.AcceptBuildingWonder;
            }
        }

        public override GameOPResultCode CheckAction(BattleController controller)
        {
            player = controller.dataModel.getPlayer(playerIndex);
            if (player == null)
            {
                return GameOPResultCode.Battle_PlayerNotExist;
            }
            var sd = controller.dataModel.mapData.GetSundryObject(wonderIndex);
            if (sd == null)
            {
                return GameOPResultCode.Battle_SundryIndexNotExist;
            }
            // This is an exact type comparison, so a subclass of WonderSundry is rejected here.
            if (sd.GetType() != typeof(WonderSundry))
            {
                return GameOPResultCode.Battle_SundryIsNotWonder;
            }
            // A declined build skips the cost and level rules entirely.
            if (isNotBuild)
                return GameOPResultCode.Success;

            // The cost is looked up from the target level alone; the wonder type is not passed in.
            var goldCost = WonderActionGetter.Instance.GetCostOfLevelUpWonder(targetLevel);

            wonder = sd as WonderSundry;
            // Example: with a cost of 200 and 150 mana, the input is refused even when the step
            // itself would be legal.
            if (player.currentMana < goldCost)
            {
                return GameOPResultCode.Battle_NoEnoughMoneyToConstructWonder;
            };
            // Example: on an empty wonder, target Empty at level 1 falls through to the refusal. A
            // built level-2 wonder of the same type accepts only targetLevel 3, and a different
            // type is always refused.
            if (wonder.wonderType == EWonderType.Empty)
            {
                if (targetWonderType == EWonderType.Empty && targetLevel == 0)
                {
                    return GameOPResultCode.Success;
                }
                if (targetWonderType != EWonderType.Empty && targetLevel == 1)
                {
                    return GameOPResultCode.Success;
                }
            }
            else if (wonder.wonderType == targetWonderType && targetLevel <= 3 && wonder.level + 1 == targetLevel)
            {
                return GameOPResultCode.Success;
            }
            return GameOPResultCode.Battle_WonderCannotConstructOrUpgrade;
        }

        public override GameOPResultCode ExecuteAction(BattleController controller)
        {
            var generalResult = base.ExecuteAction(controller);
            if (!generalResult.IsGeneralSuccsess())
            {
                return generalResult;
            }
            //扣钱DA
            if (!isNotBuild)
            {
                // The cost is recomputed from targetLevel and negated, so the queued change
                // subtracts the same amount CheckAction compared against currentMana.
                var manaDA = new ModifyManaDA(playerIndex, -WonderActionGetter.Instance.GetCostOfLevelUpWonder(targetLevel), EModifyManaSourceType.ConstructWonder, false, true);
                controller.EnqueueDisplayAction(manaDA);
            }

            // isServerForceAction comes from the base class and is forwarded so the DA carries it.
            // The buff step after this enqueue runs for declined builds too.
            var buildWonderDA = new BuildWonderDA(playerIndex, wonderIndex, targetWonderType, targetLevel, isNotBuild, isServerForceAction, manaNotEnoughToBuild);
            controller.EnqueueDisplayAction(buildWonderDA);
            
            //最后立即执行该玩家作为使用该城池的影响
            controller.MainSequence_TriggerOnStaySlotBuff(player);
            return generalResult;
        }

        public override string GetPIALog()
        {
            String buildStr;
            try
            {
                // The FORCE marker is appended to the log only for server-forced actions.
                string forceCommit = isServerForceAction ? "FORCE" : string.Empty;
                buildStr = string.Format("[player = {0}, Wonder Index = {1}, Wonder Type = {2}, Target Level = {3}, Is not built = {4}] {5}"
                  , playerIndex, wonderIndex, targetWonderType, targetLevel, isNotBuild, forceCommit);

            }
            catch (Exception e)
            {
                buildStr = "ConstructWonderPIAction log error";
            }
            return base.GetPIALog() + buildStr;
        }

        public override BattleRecordPIADBEntity getRecord()
        {
            var PIARecord = base.getRecord();
            PIARecord.intParam1 = playerIndex;
            PIARecord.intParam2 = wonderIndex;
            PIARecord.intParam3 = (int)targetWonderType;
            PIARecord.intParam4 = targetLevel;
            // Both flags are stored as bool strings so AbsorbRecord can parse them back.
            PIARecord.otherParam1 = isNotBuild.ToString();
            PIARecord.otherParam2 = manaNotEnoughToBuild.ToString();
            return PIARecord;
        }

        public override void AbsorbRecord(BattleRecordPIADBEntity record)
        {
            base.AbsorbRecord(record);
            playerIndex = record.intParam1;
            wonderIndex = record.intParam2;
            targetWonderType = (EWonderType)record.intParam3;
            targetLevel = record.intParam4;
            // isNotBuild is parsed strictly, so a missing or malformed otherParam1 throws.
            // manaNotEnoughToBuild goes through TryParse and becomes false in that case.
            isNotBuild = bool.Parse(record.otherParam1);
            bool.TryParse(record.otherParam2, out manaNotEnoughToBuild);
        }
    }
}
