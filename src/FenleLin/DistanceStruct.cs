/*
 * Pairs a distance rule with a numeric range and gives the text to display for that range.
 */
namespace FenleLin
{
    public struct DistanceStruct
    {
        public EDistanceRule rule;
        public int range;

        public DistanceStruct(EDistanceRule rule, int range)
        {
            this.rule = rule;
            this.range = range;
        }

        public string GetActualRange()
        {
            // These three rules have no meaningful number, so a single space is returned. Every
            // other rule prints the range, so a range of 3 gives "3".
            if(rule == EDistanceRule.NoDistance || rule == EDistanceRule.FullMap || rule == EDistanceRule.Wonders)
            {
                return " ";
            }
            else
            {
                return range.ToString();
            }

        }
    }
}
