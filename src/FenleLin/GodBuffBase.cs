/*
 * Base for spirit-card buffs that last roundCount turns and end at turn end. name adds the prefix
 * "Advanced" to the class name when isAdvanced is set, so a class named X reports "AdvancedX".
 * This constructor does not set godKey.
 */
namespace FenleLin
{
    public abstract class GodBuffBase : AbilityBuffBase
    {
        public bool isAdvanced;
        public EGodType godKey;

        public GodBuffBase(int roundCount, bool isAdvanced, int casterIndex)
        {
            buffType = EBuffType.SpiritCard;
            mBuffSustainRule = EBuffSustainRule.TurnEnd;
            this.roundCount = roundCount;
            this.isAdvanced = isAdvanced;
            this.casterIndex = casterIndex;
        }

        public override string name
        {
            get
            {
                string buffName = this.GetType().Name;
                return isAdvanced ? "Advanced" + buffName : buffName;
            }
        }
    }
}
