/*
 * Puts the battle into the wonder-building choice. Execute checks the player index range and that
 * the sundry at targetWonderIndex is a WonderSundry. It then resets the remaining time to the
 * configured select-build-wonder limit and sets modelState to AcceptBuildingWonder, which
 * ConstructWonderPIAction returns as its AllowBreakState. The allowed types, starting level and
 * cancel flag are carried for readers of this object; Execute does not use them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using FenleLin;

namespace FenleLin {
    public class SelectBuildWonderDA : DisplayActionBase {
        //消息发起人
        public int controllerPlayerIndex;
        //雷辛顿造城的城池ID
        public int targetWonderIndex;
        //可以造哪些城池
        public List<EWonderType> allowWonderType = new List<EWonderType>();
        //默认的等级
        public int originLevel = 1;
        //是否能够取消
        public bool canCancel = true;

        /// <summary>
        /// The constructor assigns every field, replacing the initializers, so originLevel becomes
        /// 0 when no argument is given. allowWonderType stores the caller's list itself.
        /// </summary>
        public SelectBuildWonderDA(int controllerPlayerIndex, int targetWonderIndex, List<EWonderType> allowWonderType, 
            int originLevel = 0, bool canCancel = true) {
            this.controllerPlayerIndex = controllerPlayerIndex;
            this.targetWonderIndex = targetWonderIndex;
            this.allowWonderType = allowWonderType;
            this.originLevel = originLevel;
            this.canCancel = canCancel;
        }

        public override bool isInterruptAction {
            get {
                return true;
            }
        }

        protected override void Execute(BattleModel dataModel) {
            base.Execute(dataModel);
            if (controllerPlayerIndex < 0 || controllerPlayerIndex >= dataModel.players.Count) {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            var sundry = dataModel.mapData.GetSundryObject(targetWonderIndex);
            if (sundry == null) {
                throw new DAExecuteExcetion(this, "Sundry is not exist");
            }
            var wonder = sundry as WonderSundry;
            if (wonder == null) {
                throw new DAExecuteExcetion(this, "Sundry is not a wonder");
            }

            //合理性通过，逻辑处理
            dataModel.SetRemainTime?.Invoke(GameDefinitions.Instance.ServerForceMoveTime_SelectBuildWonderState);
            dataModel.modelState = EBattleModelState.AcceptBuildingWonder;
        }

        public override string GetDALog() {
            return base.GetDALog() + string.Format("[player = {0}, wonderId = {1}]" ,controllerPlayerIndex, targetWonderIndex);
        }
    }
}
