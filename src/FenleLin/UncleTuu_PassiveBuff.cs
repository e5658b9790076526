/*
 * A character passive that marks Angel, Fortune and Wealth god buffs as advanced when they pass
 * through AdvanceBuff; other buffs are left alone.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

namespace FenleLin
{
    public class UncleTuu_PassiveBuff : CharacterPassiveBuffBase
    {
        private List<EGodType> godKeyList;

        public UncleTuu_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            godKeyList = new List<EGodType>();
            godKeyList.Add(EGodType.Angel);
            godKeyList.Add(EGodType.Fortune);
            godKeyList.Add(EGodType.Wealth);
        }

        public override void AdvanceBuff(AbilityBuffBase buff)
        {
            // A buff of SpiritCard type must be a GodBuffBase, or the cast throws.
            if(buff.BuffType == EBuffType.SpiritCard)
            {
                GodBuffBase godBuff = (GodBuffBase)buff;
                if (godKeyList.Contains(godBuff.godKey))
                {
                    // Setting isAdvanced here changes the values those buffs later compute from
                    // the flag.
                    godBuff.isAdvanced = true;
                }
            }
        }
    }
}
