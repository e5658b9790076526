/*
 * Records that a wonder took effect on a player. Execute runs only the base step, and
 * GetDAHistorys returns one entry showing the player as caster with the wonder attached.
 */
using Dorvimex.Core.Libraries;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenleLin
{
    /// <summary>
    /// 因为城池造成的效果如mp -110或者血量 因为雷辛顿上升--，这种情况下的DA
    /// </summary>
    public class TriggerWonderDA : DisplayActionBase
    {
        public int playerIndex;
        /// <summary>
        /// The caller's object is kept here and placed into the history directly, with no Clone()
        /// call.
        /// </summary>
        public WonderSundry wonder;

        public TriggerWonderDA(int playerIndex, WonderSundry triggerWonder)
        {
            this.playerIndex = playerIndex;
            this.wonder = triggerWonder;
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
        }

        //不同于技能，这个并不会播放Display动画
        public override List<BattleHistory> GetDAHistorys()
        {
            var ret = new List<BattleHistory>();
            var History = new BattleHistory
            {
                casterIndex = playerIndex,
                showCaster = true,
                triggerWonder = wonder,
                DAname = GetType().Name
            };
            ret.Add(History);
            return ret;
        }
    }
}
