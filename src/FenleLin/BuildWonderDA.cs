/*
 * Applies a wonder build or upgrade to the BattleModel. Execute first checks that the player index
 * is inside the player list and that the sundry at targetWonderIndex exists and is a WonderSundry.
 * It then writes the new type, owner and level onto that wonder. When isNotBuild is set, the
 * checks still run but nothing is written. The wonder found by Execute is kept in a field for
 * GetDAHistorys, so the history holds the wonder only after Execute has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class BuildWonderDA : DisplayActionBase
    {
        /// <summary>
        /// 某个玩家的windex
        /// </summary>
        public int controllerPlayerIndex;
        /// <summary>
        /// 目标城池的位置id
        /// </summary>
        public int targetWonderIndex;
        public EWonderType buildWonderType = EWonderType.Empty;
        public int targetLevel = 1;
        public bool isNotBuild = false;
        /// <summary>
        /// 由server主动发起的强制更改建设，一定要每个客户端执行
        /// </summary>
        public bool isServerForceAction;
        /// <summary>
        /// 是否是因为钱不够所以没有建造城池
        /// </summary>
        public bool manaNotEnoughToBuild;
        /// <summary>
        /// Set by Execute and null before it runs. GetDAHistorys passes whatever this holds into
        /// the history entry as triggerWonder.
        /// </summary>
        private WonderSundry wonder;

        public BuildWonderDA(int controllerPlayerIndex, int targetWonderIndex, EWonderType buildWonderType,
            int targetLevel, bool isNotBuild = false, bool isServerForceAction = false, bool manaNotEnoughToBuild = false)
        {
            this.controllerPlayerIndex = controllerPlayerIndex;
            this.targetWonderIndex = targetWonderIndex;
            this.buildWonderType = buildWonderType;
            this.targetLevel = targetLevel;
            this.isNotBuild = isNotBuild;
            this.isServerForceAction = isServerForceAction;
            this.manaNotEnoughToBuild = manaNotEnoughToBuild;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            // The valid range is 0 to players.Count - 1. For example, with 2 players an index of 2
            // or -1 throws.
            if (controllerPlayerIndex < 0 || controllerPlayerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            var sundry = dataModel.mapData.GetSundryObject(targetWonderIndex);
            if (sundry == null)
            {
                throw new DAExecuteExcetion(this, "Sundry is not exist");
            }
            wonder = sundry as WonderSundry;
            if (wonder == null)
            {
                throw new DAExecuteExcetion(this, "Sundry is not a wonder");
            }

            // A cancelled build still passes through the checks above, so a bad index or a
            // non-wonder sundry throws even though nothing would be written.
            if (isNotBuild)
                return;

            wonder.wonderType = buildWonderType;
            wonder.ownerPlayer = controllerPlayerIndex;
            wonder.level = targetLevel;
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[wonderId = {0}, controllerPlayer = {1}, wonderType = {2}]", targetWonderIndex,
                controllerPlayerIndex, buildWonderType);
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            var ret = new List<BattleHistory>();
            // A cancelled build yields an empty list, not null. The receiver is the same player as
            // the caster, but only the caster is shown.
            if (!isNotBuild)
            {
                var History = new BattleHistory
                {
                    casterIndex = controllerPlayerIndex,
                    showCaster = true,
                    receiverIndex = controllerPlayerIndex,
                    showReceiver = false,
                    triggerWonder = wonder,
                    isRecoverDecribe = true,
                    DAname = GetType().Name
                };
                ret.Add(History);
            }
            return ret;
        }
    }
}
