/*
 * Clears the new-card flag on a list of cards the player owns. The constructor copies the given
 * ids, so later changes to the caller's list have no effect, and a null list becomes empty. check
 * requires every id to be owned before execute changes anything, so one unknown id leaves all
 * flags untouched.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.GameOP
{
    public class CancelNewCardFlagGOP : GameOPBase
    {
        public List<int> cardIdList; //卡牌数据
        public CardLevelUpExcelEntity levelUpExcel;

        public CancelNewCardFlagGOP(List<int> cardIdList)
        {
            this.cardIdList = new List<int>();
            if (cardIdList != null) {
                this.cardIdList.AddRange(cardIdList);
            }
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            // An empty list passes and execute does nothing; a repeated id is simply cleared
            // twice.
            for (int i = 0; i < cardIdList.Count; i++) {
                if (!playerData.playerCard.ContainsKey(cardIdList[i])) { //未检测到卡牌已被玩家获得
                    return GameOPResultCode.CantFindCardError;
                }
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                for (int i = 0; i < cardIdList.Count; i++) {
                    playerData.playerCard[cardIdList[i]].IsNew = false;
                }
            }

            return result;
        }
    }


}
