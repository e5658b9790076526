/*
 * Groups sub-actions under one caster and animation name, passes them to the base constructor, and
 * asks for a death check. Its history joins its sub-actions' histories and skips any that return
 * null.
 */
using System.Collections.Generic;

namespace FenleLin
{
    public class WuMhiActiveSkillDA : DisplayActionBase
    {
        public WuMhiActiveSkillDA(int casterIndex, string animationName, List<DisplayActionBase> subActions)
            : base(subActions)
        {
            this.casterIndex = casterIndex;
            this.animationName = animationName;
        }

        public int casterIndex;

        public string animationName;

        public override bool ShouldCheckDeath
        {
            get
            {
                return true;
            }
        }

        public override string GetDALog()
        {

            string tempStr = string.Empty;
            // Each sub-action log is wrapped in brackets; with no sub-actions, the SubDA part is
            // empty.
            if (subActions != null)
            {
                foreach (var sda in subActions)
                {
                    tempStr += string.Format("[{0}]", sda.GetDALog());
                }
            }
            return base.GetDALog()
                + string.Format("[casterIndex {0}, {1}]; SubDA [{2}]", this.casterIndex, this.animationName, tempStr);
        }

        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> totalHisory = new List<BattleHistory>();
            // Entries are added in subActions order, so the combined history keeps the
            // sub-actions' order.
            foreach (var sda in subActions)
            {
                if (sda.GetDAHistorys() != null)
                {
                    totalHisory.AddRange(sda.GetDAHistorys());
                }
            }
            return totalHisory;
        }
    }
}
