/*
 * Validates and applies one card level-up. check finds the owned card and its base table row. It
 * asks the level-up table for the next level after CardLevel, by the card's rarity, and caches
 * that row in levelUpExcel for execute. It then requires a level row for this card at that level,
 * and enough pieces and money. execute spends both amounts and sets CardLevel to the row's lv.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Levels up a card of the player: spends the card pieces and the money of the next level
    /// (the experience it gives is applied by the caller with ApplyFinalRewardGOP)
    /// </summary>
    public class LevelUpCardGOP : GameOPBase
    {
        public int cardID;
        public CardDBEntity ownCard;
        public CardLevelUpExcelEntity levelUpExcel;

        public LevelUpCardGOP(int cardID)
        {
            this.cardID = cardID;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            playerData.playerCard.TryGetValue(cardID, out ownCard);
            if (ownCard == null) {
                return GameOPResultCode.CantFindCardError;
            }

            BaseCardExcelEntity cardExcel = ownCard.cardExcel;
            if (cardExcel == null) {
                return GameOPResultCode.CantFindCardError;
            }

            levelUpExcel = CardLevelUpExcelManager.Instance.GetNextLevelDataByRarityLv(cardExcel.rarityType, ownCard.CardLevel);
            // The card counts as maxed when the rarity table has no next level, or when this card
            // has no level row for it. For example, a next row with lv 5 but no (cardID, 5) entry
            // in CardLevelExcelManager blocks the level-up.
            if (levelUpExcel == null || CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardID, levelUpExcel.lv) == null) {
                return GameOPResultCode.CardLevelMaxError;
            }

            if (ownCard.CardPiece < levelUpExcel.requireCardPiece) {
                return GameOPResultCode.NotEnoughCardPieceError;
            }

            if (playerData.playerDBEntity.AccountMoney < levelUpExcel.requireMoney) {
                return GameOPResultCode.NotEnoughMoneyError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                ownCard.CardPiece -= levelUpExcel.requireCardPiece;
                playerData.playerDBEntity.AccountMoney -= levelUpExcel.requireMoney;
                ownCard.CardLevel = levelUpExcel.lv;
            }

            return result;
        }
    }
}
