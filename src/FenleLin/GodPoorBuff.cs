/*
 * A negative god buff that lowers its holder's defence percentage by a fixed value. It shows that
 * value negated in its description and scores negatively by the rounds remaining.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
namespace FenleLin
{
    public class GodPoorBuff : GodBuffBase
    {
        int buffValue;

        public GodPoorBuff(int casterIndex, int roundCount, int buffValue, bool isAdvanced = false) : base(roundCount, isAdvanced, casterIndex)
        {
            this.buffValue = buffValue;
            godKey = EGodType.Poor;

            utilityType = EBuffUtilityType.Negative;
        }

        public override void BuffDefense(DamageData damage, PlayerBase player)
        {
            // The same value is subtracted whether or not isAdvanced is set.
            damage.defencePercentage -= this.buffValue;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            return string.Format(desc, -this.buffValue);
        }

        public override float GetBuffPoint()
        {
            // RoundCount 3 scores -(165)/3f = -55.
            return -(this.RoundCount * 55) / 3f;
        }
    }
}
