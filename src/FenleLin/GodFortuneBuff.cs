/*
 * A positive god buff that raises the attack percentage of damage dealt by its holder. It adds a
 * fixed value, plus a flat bonus from GameDefinitions when the buff is advanced.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
namespace FenleLin
{
    public class GodFortuneBuff : GodBuffBase
    {

        int buffValue;

        public GodFortuneBuff(int casterIndex, int roundCount, int buffValue, bool isAdvanced = false) : base(roundCount, isAdvanced, casterIndex)
        {
            godKey = EGodType.Fortune;

            this.buffValue = buffValue;
            utilityType = EBuffUtilityType.Positive;
        }

        int BuffValue
        {
            get
            {
                // Example: a value of 10 with a bonus of 5 gives 15 when advanced; the sum is cast
                // to int.
                return (int)(this.isAdvanced ? this.buffValue + GameDefinitions.Instance.ADVANCED_GOD_ADDITIONAL_BUFF_VALUE : this.buffValue);
            }
        }
        public override void BuffAttack(DamageData damage, PlayerBase player)
        {
            damage.attackPercentage += this.BuffValue;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            // A non-negative value is shown with a leading plus, so 15 becomes "+15".
            string value = (this.BuffValue >= 0) ? "+" + this.BuffValue : "-" + this.BuffValue;
            return string.Format(desc, value);
        }

        public override float GetBuffPoint()
        {
            // RoundCount 3 scores 3*55/3f = 55.
            return this.RoundCount * 55 / 3f;
        }
    }
}
