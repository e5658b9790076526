/*
 * A character passive that maps card id 2 to 2002 and id 21 to 2003 when asked to change a card.
 * It returns true only for those two ids and passes other ids through unchanged.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace FenleLin
{
    public class Salonbus_PassiveBuff : CharacterPassiveBuffBase
    {
        readonly Dictionary<int, int> replaceCardIdDic;
        public Salonbus_PassiveBuff(CardLevelExcelEntity cardLevel) : base(cardLevel)
        {
            this.replaceCardIdDic = new Dictionary<int, int>();
            replaceCardIdDic.Add(2, 2002);
            replaceCardIdDic.Add(21, 2003);
        }

        public override bool CheckToChangeCard(int inputId, out int outputId)
        {
            // outputId defaults to the input, so a false return still carries a usable id.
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
