/*
 * A non-expiring attack-only buff built through the sustain-rule constructor with a defence value
 * of 0. Its description puts the signed attack value in {0} and the stored buff name in {1}.
 */
namespace FenleLin
{
    public class JintaroAttackBuff : AttackandDefenseBuff
    {
        private string buffName;
        public JintaroAttackBuff(EBuffSustainRule buffSustainRule, float value, EBuffType buffType, int casterIndex, EBuffUtilityType utilityType, string buffName) 
            : base(buffSustainRule, value, 0, buffType, casterIndex, utilityType)
        {
            this.buffName = buffName;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            string strATK = (ATK_value >= 0) ? "+" + ATK_value : "-" + ATK_value;

            var resultString = string.Format(desc, strATK, buffName);
            return resultString;
        }
    }
}
