/*
 * Carries a one-cell move from (startX, startY) to (endX, endY) together with the name of the
 * animation to play. Execute runs only the base step, so the coordinates are data for whatever
 * reads this object and do not change the map.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    /// <summary>
    /// 角色Animation移动一格的display action
    /// </summary>
    public class AnimationMoveOneStepDA : DisplayActionBase
    {
        public int startX;
        public int startY;
        public int endX;
        public int endY;
        /// <summary>
        /// 播放某个来完成不同的移动效果，如正常移动，领导干部移动等
        /// </summary>
        public string animationName;

        public AnimationMoveOneStepDA(string animationName, int startX, int startY, int endX, int endY)
        {
            this.animationName = animationName;
            this.startX = startX;
            this.startY = startY;
            this.endX = endX;
            this.endY = endY;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
        }
    }
}
