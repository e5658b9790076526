/*
 * A negative, control-related buff lasting roundCount turns that only takes away control of the
 * owner's character.
 */
namespace FenleLin
{
    public class UncontrollableBuff : AbilityBuffBase
    {
        public UncontrollableBuff(int _roundCount) : base()
        {
            roundCount = _roundCount;

            buffType = EBuffType.ControlRelated;
            this.utilityType = EBuffUtilityType.Negative;
        }

        public override bool AbleToControlChar()
        {
            return false;
        }
    }
}
