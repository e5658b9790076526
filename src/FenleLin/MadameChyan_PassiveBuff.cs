/*
 * A character passive that swaps one card id for another when asked: id 24 maps to 2001, and any
 * other id comes back unchanged.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace FenleLin
{
    public class MadameChyan_PassiveBuff : CharacterPassiveBuffBase
    {
        readonly Dictionary<int, int> replaceCardIdDic;

        public MadameChyan_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.replaceCardIdDic = new Dictionary<int, int>();
            replaceCardIdDic.Add(24, 2001); //萬能卡
        }

        /// <summary>
        /// Returns true only when a mapping exists; outputId always holds a usable id, which is the
        /// input when nothing matched.
        /// </summary>
        public override bool CheckToChangeCard(int inputId, out int outputId)
        {
            outputId = inputId;
            if (this.replaceCardIdDic.ContainsKey(inputId))
            {
                outputId = this.replaceCardIdDic[inputId];
                return true;
            }

            return false;
        }
    }
}
