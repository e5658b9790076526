/*
 * Opens a card request in the player's union. check requires union membership, a known card, a
 * positive count and no open request by this player. execute then stores a new request keyed after
 * the highest existing key and stamps the member's last ask time. The created request is kept in
 * askingCard for the caller.
 */
using System.Collections.Generic;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Asks the union members for pieces of a card. A player has one open request at a time.
    /// </summary>
    public class AskForCardGOP : GameOPBase
    {
        public int cardID;
        public int numberOfCard;
        public UnionAskingCardDBEntity askingCard;

        public AskForCardGOP(int cardID, int numberOfCard)
        {
            this.cardID = cardID;
            this.numberOfCard = numberOfCard;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            string playerKey = playerData.playerDBEntity.PlayerKey;
            if (playerData.playerUnion == null || playerData.playerUnion.GetMember(playerKey) == null) {
                return GameOPResultCode.NotInUnionError;
            }

            if (BaseCardExcelManager.Instance.GetDataByID(cardID) == null) {
                return GameOPResultCode.CantFindCardError;
            }

            // Zero or negative counts are refused, since a request counts as open only while
            // ReceiveNumber is below TargetNumber.
            if (numberOfCard <= 0) {
                return GameOPResultCode.CannotAskThisCardError;
            }

            Dictionary<int, UnionAskingCardDBEntity> askingCards = playerData.playerUnion.union.nowUnionAskingCards;
            if (askingCards != null) {
                foreach (UnionAskingCardDBEntity asking in askingCards.Values) {
                    // Only requests not yet filled block a new one; filled requests stay in the
                    // dictionary but do not count.
                    if (asking != null && asking.AskingPlayerID == playerKey && asking.ReceiveNumber < asking.TargetNumber) {
                        return GameOPResultCode.AlreadyAskingCardError;
                    }
                }
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                UnionDBEntity union = playerData.playerUnion.union;
                // The dictionary can be null on a union with no requests yet; it is made here so
                // the add below has a target.
                if (union.nowUnionAskingCards == null) {
                    union.nowUnionAskingCards = new Dictionary<int, UnionAskingCardDBEntity>();
                }

                // The new key is one above the largest key and at least 1: keys 2 and 5 give 6,
                // and an empty dictionary gives 1.
                int newKey = 1;
                foreach (int key in union.nowUnionAskingCards.Keys) {
                    if (key >= newKey) {
                        newKey = key + 1;
                    }
                }

                askingCard = new UnionAskingCardDBEntity() {
                    Key = newKey,
                    UnionKey = union.Key,
                    AskingPlayerID = playerData.playerDBEntity.PlayerKey,
                    CardID = cardID,
                    ReceiveNumber = 0,
                    TargetNumber = numberOfCard,
                    AskTime = TimeControl.GetNowTime()
                };
                union.nowUnionAskingCards.Add(newKey, askingCard);
                // The member's last ask time and the request share one timestamp.
                playerData.playerUnion.GetMember(playerData.playerDBEntity.PlayerKey).LastAskCardTime = askingCard.AskTime;
            }

            return result;
        }
    }
}
