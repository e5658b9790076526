/*
 * Groups the display actions of one missile aimed at map cell (x, y), with its name and sub
 * actions set at construction. It reports death checks. Its history is its sub actions' entries
 * joined in order, with no entry of its own.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin
{
    public class Missile_GroupDA : DisplayActionBase
    {
        public int x;
        public int y;
        public string missileName = string.Empty;

        public Missile_GroupDA(int x, int y, string missileName, List<DisplayActionBase> subActions) : base(subActions)
        {
            this.x = x;
            this.y = y;
            this.missileName = missileName;
        }

        public override bool ShouldCheckDeath
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Lists the sub actions by type name: at (3,4) with two ReceiveDamageDA subs the log reads
        /// "Missile_GroupDA [pos (3,4)]; SubDA [[ReceiveDamageDA][ReceiveDamageDA]]". missileName
        /// is not logged.
        /// </summary>
        public override string GetDALog()
        {
            string tmp = string.Empty;
            if (subActions != null)
            {
                foreach (var d in subActions)
                {
                    tmp += string.Format("[{0}]", d.ToString());
                }
            }
            return base.GetDALog() + string.Format("[pos ({0},{1})]; SubDA [{2}]", x, y, tmp);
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
