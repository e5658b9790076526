/*
 * Reports itself as an interrupt action and sets the model state to NearFinish, not the Finish
 * that GameOverDA sets.
 */
namespace FenleLin
{
    public class PreGameOverDA : DisplayActionBase
    {
        public PreGameOverDA()
        {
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
            dataModel.modelState = EBattleModelState.NearFinish;
        }
    }
}
