/*
 * A negative god buff that lowers the attack percentage of damage dealt by its holder by a fixed
 * value. It shows that value negated and scores negatively by the rounds remaining.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
namespace FenleLin
{
    public class GodWeakBuff : GodBuffBase
    {
        int buffValue;

        public GodWeakBuff(int casterIndex, int roundCount, int buffValue, bool isAdvanced = false) : base(roundCount, isAdvanced, casterIndex)
        {
            this.buffValue = buffValue;
            godKey = EGodType.Weak;
            utilityType = EBuffUtilityType.Negative;
        }

        public override void BuffAttack(DamageData damage, PlayerBase player)
        {
            damage.attackPercentage -= this.buffValue;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            // The value is negated for display, so 20 shows as -20.
            return string.Format(desc, -this.buffValue);
        }

        public override float GetBuffPoint()
        {
            // RoundCount 2 scores -(110)/3f, about -36.67.
            return -(this.RoundCount * 55) / 3f;
        }
    }
}
