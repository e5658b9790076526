/*
 * Holds one card's data for the UI and derives its display category and upgrade checks. InitData
 * must run first: it caches the table rows for the current level, the next level and the level-up
 * cost. It also sets uICardType from the card type and whether the level is zero. The two checks
 * compare the cached level-up row with the card's pieces, and CanLevelUp also checks the player's
 * money and the next level.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using FenleLin;
using UnityEngine;

/// <summary>
/// Data Controller for UI 
/// </summary>
public class NewCardController
{
    public CardDBEntity cardInfo;
    public BaseCardExcelEntity cardExcel;
    public CardLevelExcelEntity cardLevelExcel;
    public CardLevelExcelEntity cardNextLevelExcel;
    public CardLevelUpExcelEntity cardLevelUpExcel;

    public NewCardDeckPanel.EUICardType uICardType;

    public void InitData(CardDBEntity theCardInfo)
    {
        // On a fresh controller, a null card leaves every cached row null, so both checks below
        // return false.
        if(theCardInfo == null)
        {
            uICardType = NewCardDeckPanel.EUICardType.EmptyCard;
            DorvimexLogger.LogError("CardInfo is NULL!!");
            return;
        }

        cardInfo = theCardInfo;
        cardExcel = cardInfo.cardExcel;
        cardLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardInfo.CardID, cardInfo.CardLevel);
        // This row is null when no next level exists, and CanLevelUp then refuses.
        cardNextLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(cardInfo.CardID, cardInfo.CardLevel + 1);
        cardLevelUpExcel = CardLevelUpExcelManager.Instance.GetNextLevelDataByRarityLv(cardExcel.rarityType, cardInfo.CardLevel);

        if (cardExcel.cardType == ECardType.Character)
        {
            // Level 0 means the card is not owned.
            if (cardInfo.CardLevel == 0)
                uICardType = NewCardDeckPanel.EUICardType.NotOwnedCharacter;
            else
                uICardType = NewCardDeckPanel.EUICardType.OwnedCharacter;
        }
        else
        {
            // For Un-Owned
            if (cardInfo.CardLevel == 0)
                uICardType = NewCardDeckPanel.EUICardType.NotOwnedCard;
            // For Owned
            else
                uICardType = NewCardDeckPanel.EUICardType.OwnedCard;
        }
    }

    public bool CanLevelUp()
    {
        if (cardLevelUpExcel == null)
            return false;

        int cost = cardLevelUpExcel.requireCardPiece;
        int playerMoney = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountMoney;
        int requireMoney = cardLevelUpExcel.requireMoney;

        // All three must hold; for example, 10 pieces against a cost of 8, with enough money,
        // still fails when there is no next-level row.
        if (cardInfo.CardPiece >= cost && cardNextLevelExcel != null && playerMoney >= requireMoney)
            return true;

        return false;
    }

    /// <summary>
    /// Only pieces are compared; money and the next level are ignored.
    /// </summary>
    public bool CardPieceEnough()
    {
        if (cardLevelUpExcel == null)
            return false;

        int cost = cardLevelUpExcel.requireCardPiece;

        if (cardInfo.CardPiece >= cost)
            return true;

        return false;
    }
}
