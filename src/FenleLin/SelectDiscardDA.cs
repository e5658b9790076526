/*
 * Validates the caster index and switches the model to the AcceptDiscard state, storing a caster
 * and a target index. Unlike DiscardDA, it removes no card in the same step.
 */
using System;
using System.Linq;


namespace FenleLin
{
    /// <summary>
    /// 请求弃卡。单向请求弃卡
    /// </summary>
    public class SelectDiscardDA : DisplayActionBase
    {
        public SelectDiscardDA(int casterIndex, int targetIndex)
        {
            this.casterIndex = casterIndex;
            this.targetIndex = targetIndex;
        }

        public int casterIndex = -1;
        public int targetIndex = -1;

        public int targetCardIndex = -1;

        public AbstractRichCardBase sellCard;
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
            if (casterIndex < 0 || casterIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }
            PlayerBase casterPlayer = dataModel.getPlayer(casterIndex);
            dataModel.modelState = EBattleModelState.AcceptDiscard;
        }
    }
}
