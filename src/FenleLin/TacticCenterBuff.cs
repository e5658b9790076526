/*
 * Built through the round-limited constructor, then switched to Infinity, so its round count never
 * goes down. Its description puts wonderLv in {0} and the signed attack value in {1}.
 * StackBuffValue raises the attack bonus in place: 10 plus 5 gives 15 from the next BuffAttack on.
 */
namespace FenleLin
{
    public class TacticCenterBuff : AttackandDefenseBuff
    {
        private int wonderLv;

        public TacticCenterBuff(int round, float ATK_value, float DEF_value, EBuffType buffType, int casterIndex, EBuffUtilityType utilityType,
            int wonderLv) :
            base(round, ATK_value, DEF_value, buffType, casterIndex, utilityType)
        {
            this.wonderLv = wonderLv;
            mBuffSustainRule = EBuffSustainRule.Infinity;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            string strATK = (ATK_value >= 0) ? "+" + ATK_value : "-" + ATK_value;

            var resultString = string.Format(desc, wonderLv, strATK);
            return resultString;
        }

        public void StackBuffValue(float value)
        {
            ATK_value += value;
        }
    }
}
