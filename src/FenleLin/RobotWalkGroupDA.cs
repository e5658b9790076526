/*
 * Groups a list of sub-DAs, handed to the base constructor, under one start position and animation
 * name. It has no Execute of its own and returns true for ShouldCheckDeath.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    public class RobotWalkGroupDA : DisplayActionBase
    {
        public int startX;
        public int startY;
        public string animationName;

        public RobotWalkGroupDA(int startX, int startY, string animationName, List<DisplayActionBase> subActions) : base(subActions)
        {
            this.startX = startX;
            this.startY = startY;
            this.animationName = animationName;
        }

        public override bool ShouldCheckDeath
        {
            get
            {
                return true;
            }
        }

        public override string GetDALog()
        {
            // Each sub-DA's log is wrapped in brackets and joined in list order. A null subActions
            // list gives an empty SubDA section.
            string subDalog = string.Empty;
            if (subActions != null)
            {
                foreach (var da in subActions)
                {
                    subDalog += string.Format("[{0}]", da.GetDALog());
                }
            }

            return base.GetDALog() + string.Format("[startPos ({0}, {1}), {2}]; SubDA [{3}]", startX, startY, animationName, subDalog);
        }
    }
}
