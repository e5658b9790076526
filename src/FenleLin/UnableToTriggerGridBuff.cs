/*
 * A negative, control-related buff lasting roundCount turns that only stops its owner from
 * triggering grid slots.
 */
namespace FenleLin
{
    public class UnableToTriggerGridBuff : AbilityBuffBase
    {
        public UnableToTriggerGridBuff(int _roundCount) : base()
        {
            roundCount = _roundCount;

            buffType = EBuffType.ControlRelated;
            this.utilityType = EBuffUtilityType.Negative;
        }

        public override bool AbleToTriggerGrid()
        {
            return false;
        }
    }
}
