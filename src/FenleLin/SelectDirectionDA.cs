/*
 * Pauses the flow for a direction choice: it reports itself as an interrupt, checks that both the
 * controlling and the target player indices exist, and moves the model to AcceptDirectionAction.
 * The direction list is carried but not read by Execute.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class SelectDirectionDA : DisplayActionBase
    {
        public int controllerPlayerIndex;
        public int targetPlayerIndex;
        public List<EDirection> direction = new List<EDirection>();

        public SelectDirectionDA(int controllerPlayerIndex, int targetPlayerIndex, List<EDirection> direction)
        {
            this.controllerPlayerIndex = controllerPlayerIndex;
            this.targetPlayerIndex = targetPlayerIndex;
            this.direction = direction;
        }

        public override bool isInterruptAction
        {
            get
            {
                return true;
            }
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);

            // Both indices must lie in 0..players.Count-1; either failure throws with the same
            // message, so the message does not say which index was bad.
            if (controllerPlayerIndex < 0 || controllerPlayerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            if (targetPlayerIndex < 0 || targetPlayerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            dataModel.modelState = EBattleModelState.AcceptDirectionAction;
        }
    }
}
