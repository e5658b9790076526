/*
 * Groups the display actions of one bomb hit at map cell (x, y); the sub actions are given at
 * construction and run after this action through the base execution path. It reports death checks
 * and has no history entry of its own. GetDAHistorys joins its sub actions' entries in their order
 * and skips those that return null, so an empty group yields an empty list.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin
{
    public class Bomb_GroupDA : DisplayActionBase
    {
        public int x;
        public int y;
        public Bomb_GroupDA(int x, int y, List<DisplayActionBase> subActions) : base(subActions)
        {
            this.x = x;
            this.y = y;
        }

        public override bool ShouldCheckDeath
        {
            get
            {
                return true;
            }
        }

        //有AOE範圍的攻擊要把受害者記錄進來
        public override List<BattleHistory> GetDAHistorys()
        {
            List<BattleHistory> newHistorys = new List<BattleHistory>();
            BattleHistory tmpBattleHistory = new BattleHistory();
            foreach (DisplayActionBase DA in subActions)
            {
                if (DA.GetDAHistorys() != null)
                {
                    newHistorys.AddRange(DA.GetDAHistorys());
                }
            }
            return (newHistorys);
        }

    }

}
