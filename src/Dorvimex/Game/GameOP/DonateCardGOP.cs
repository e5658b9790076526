/*
 * Moves one card piece from the donor toward a union member's open request. check finds the
 * donor's member entry, the request, the donor's card and the reward and limit rows, and stores
 * them in fields that execute then uses, so execute must run check first, which it does. execute
 * takes the piece, counts it on the request and in the union's per-request donation record, and
 * pays donation points plus money and experience through ApplyFinalRewardGOP, which can raise the
 * account level.
 */
using System.Collections.Generic;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Gives one piece of a card to a union member who asked for it.
    /// A donor can give up to singleDonateLimit pieces to one request and gather up to dailyDonateLimitPoint
    /// donation points a day (UnionDonationExcel of his arena); each piece brings the money, experience and
    /// donation points of DonationRewardExcel for the card's rarity.
    /// </summary>
    public class DonateCardGOP : GameOPBase
    {
        public int askingRecordKey;
        public UnionAskingCardDBEntity askingCard;
        public DonationRewardExcelEntity donationReward;

        /// <summary>
        /// Set by check and read by execute, these hold the donor's member entry and card for the
        /// current call.
        /// </summary>
        private UnionMemberDBEntity donor;
        private CardDBEntity donatedCard;

        public DonateCardGOP(int askingRecordKey)
        {
            this.askingRecordKey = askingRecordKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            string playerKey = playerData.playerDBEntity.PlayerKey;
            donor = (playerData.playerUnion == null) ? null : playerData.playerUnion.GetMember(playerKey);
            if (donor == null) {
                return GameOPResultCode.NotInUnionError;
            }

            UnionDBEntity union = playerData.playerUnion.union;
            // Cleared first so a failed lookup leaves null rather than an entry from an earlier
            // check.
            askingCard = null;
            if (union.nowUnionAskingCards != null) {
                union.nowUnionAskingCards.TryGetValue(askingRecordKey, out askingCard);
            }
            if (askingCard == null) {
                return GameOPResultCode.CantFindAskingCardError;
            }

            if (askingCard.AskingPlayerID == playerKey) {
                return GameOPResultCode.CannotDonateToSelfError;
            }

            // A request that has already reached its target takes no more pieces.
            if (askingCard.ReceiveNumber >= askingCard.TargetNumber) {
                return GameOPResultCode.AskingCardFulfilledError;
            }

            playerData.playerCard.TryGetValue(askingCard.CardID, out donatedCard);
            if (donatedCard == null) {
                return GameOPResultCode.IDontHaveThatCardError;
            }

            // At least one piece is needed, since execute removes exactly one.
            if (donatedCard.CardPiece < 1) {
                return GameOPResultCode.NotEnoughCardPieceError;
            }

            BaseCardExcelEntity cardExcel = donatedCard.cardExcel;
            if (cardExcel == null) {
                return GameOPResultCode.CantFindCardError;
            }

            // The reward row may be null; then the daily point test counts 0 points and execute
            // gives no reward.
            donationReward = DonationRewardExcelManager.Instance.GetEntityByRarity(cardExcel.rarityType);

            UnionDonationExcelEntity donationLimit = UnionDonationExcelManager.Instance.GetEntityByArenaLv(playerData.playerDBEntity.ArenaLV);
            // Without a limit row for the donor's arena level, both limit tests are skipped.
            if (donationLimit != null) {
                int singleLimit = 0;
                if (cardExcel.rarityType == CardRarityType.normal) {
                    singleLimit = donationLimit.singleDonateLimit_Normal;
                }
                else if (cardExcel.rarityType == CardRarityType.rare) {
                    singleLimit = donationLimit.singleDonateLimit_Rare;
                }

                // Counts the donor's earlier pieces on this request only: with a limit of 2 and 2
                // pieces already given, a third is refused.
                if (GetDonatedCount(union, playerKey) >= singleLimit) {
                    return GameOPResultCode.ExceedSingleDonateLimitError;
                }

                int gainPoint = (donationReward == null) ? 0 : donationReward.gainDonationPoint;
                // The limit may be reached exactly: 7 points today plus 3 against a limit of 10
                // passes, while 8 plus 3 is refused.
                if (donor.DonationPointAcquiredDaily + gainPoint > donationLimit.dailyDonateLimitPoint) {
                    return GameOPResultCode.ExceedDailyDonateLimitError;
                }
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                UnionDBEntity union = playerData.playerUnion.union;
                string playerKey = playerData.playerDBEntity.PlayerKey;

                donatedCard.CardPiece -= 1;
                // ReceiveNumber rises by one per donation, so the fulfilled test in check stops
                // donations once it equals TargetNumber.
                askingCard.ReceiveNumber += 1;

                if (union.donateRecord == null) {
                    union.donateRecord = new Dictionary<int, Dictionary<string, int>>();
                }
                if (!union.donateRecord.ContainsKey(askingRecordKey)) {
                    union.donateRecord.Add(askingRecordKey, new Dictionary<string, int>());
                }
                // Reads the old count before writing, so each donation raises the donor's count by
                // one: 0 becomes 1, then 2.
                union.donateRecord[askingRecordKey][playerKey] = GetDonatedCount(union, playerKey) + 1;

                if (donationReward != null) {
                    donor.DonationPointAcquiredDaily += donationReward.gainDonationPoint;

                    FinalRewardData reward = new FinalRewardData();
                    reward.rewards.Add(new SingleFinalRewardData() { rewardType = FinalRewardType.Money, quantity = donationReward.gainMoney });
                    reward.rewards.Add(new SingleFinalRewardData() { rewardType = FinalRewardType.Experience, quantity = donationReward.gainExp });
                    // Money and experience go through the reward operation so the experience can
                    // raise the account level; donation points are added directly to the member
                    // entry.
                    new ApplyFinalRewardGOP(reward).execute(playerData);
                }
            }

            return result;
        }

        /// <summary>
        /// Pieces this player already gave to the request
        /// </summary>
        private int GetDonatedCount(UnionDBEntity union, string playerKey)
        {
            Dictionary<string, int> record;
            int count;
            if (union.donateRecord != null && union.donateRecord.TryGetValue(askingRecordKey, out record) &&
                record != null && record.TryGetValue(playerKey, out count)) {
                return count;
            }
            return 0;
        }
    }
}
