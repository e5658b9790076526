/*
 * Overwrites a wonder's owner, type and level on the model while keeping a record of its earlier
 * state. Execute checks the player index range and that the sundry at targetWonderIndex exists. It
 * clones the wonder into rememberWonder, stores its old level in rememberLevel, and then writes
 * the new values. GetDAHistorys returns two entries: one with a clone of the old wonder, and a
 * sub-entry marked ReconstructWonder with a clone of the new one. Both entries depend on Execute
 * having filled those fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    /// <summary>
    /// 鬼宿被重建后的DA
    /// </summary>
    public class ReconstructWonderDA : DisplayActionBase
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
        public int targetWonderLevel;
        public int rememberLevel;
        private WonderSundry rememberWonder;
        private WonderSundry wonder;

        public ReconstructWonderDA(int controllerPlayerIndex, int targetWonderIndex, EWonderType buildWonderType,
            int targetWonderLevel)
        {
            this.controllerPlayerIndex = controllerPlayerIndex;
            this.targetWonderIndex = targetWonderIndex;
            this.buildWonderType = buildWonderType;
            this.targetWonderLevel = targetWonderLevel;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);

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
            // The copy is taken before the writes below, so it holds the pre-rebuild type, owner
            // and level.
            rememberWonder = (WonderSundry)wonder.Clone();
            if (wonder == null)
            {
                throw new DAExecuteExcetion(this, "Sundry is not a wonder");
            }

            // The old level is also stored on its own. For example, a level 2 wonder rebuilt at
            // level 1 leaves rememberLevel at 2 and level at 1.
            rememberLevel = wonder.level;
            wonder.ownerPlayer = controllerPlayerIndex;
            wonder.wonderType = buildWonderType;
            wonder.level = targetWonderLevel;
        }

        public override string GetDALog()
        {
            return base.GetDALog() + string.Format("[WonderIndex = {0}]", targetWonderIndex);
        }
        public override List<BattleHistory> GetDAHistorys()
        {
            var ret = new List<BattleHistory>();
            // Each entry takes its own Clone() of the stored wonder rather than passing the stored
            // object.
            var History = new BattleHistory
            {
                showCaster = true,
                receiverIndex = controllerPlayerIndex,
                showReceiver = false,
                triggerWonder = (WonderSundry)rememberWonder.Clone(),
                DAname = GetType().Name
            };
            ret.Add(History);

            //鬼宿新的
            var History2 = new BattleHistory
            {
                showCaster = true,
                receiverIndex = controllerPlayerIndex,
                showReceiver = false,
                triggerWonder = (WonderSundry)wonder.Clone(),
                isSub = true,
                specialCase = "ReconstructWonder",
                DAname = GetType().Name
            };
            ret.Add(History2);
            return ret;
        }
    }
}
