/*
 * Marks that the player at concederIndex gave up; Execute changes no model state here, and the log
 * line ends with a concede marker.
 */
namespace FenleLin
{
    public class ConcedeDA : DisplayActionBase
    {
        public int concederIndex = -1;

        public ConcedeDA(int concederIndex)
        {
            this.concederIndex = concederIndex;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
        }

        public override string GetDALog()
        {
            return base.GetDALog() + "CONCEDE ----------";
        }
    }
}
