/*
 * Levels up one card. It checks locally first and updates the cached data and card screens after
 * the server agrees. Send checks a LevelUpCardGOP against the cached player data and sends the
 * request only if the check passes; otherwise it reports the code through ErrorHandle. On success,
 * Handle prepares and pops the level-up panel, executes the GOP and grants its experience as a
 * final reward. It then reloads, re-sorts and re-pages the deck panel and refreshes the info panel
 * that matches the card type. The sort method and page captured at construction return the deck
 * panel to where the player was.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Data;
using FenleLin;
using Dorvimex.Game.Entity;

public class LevelUpCardRequestAndResponseHandler : TemplateRequestAndResponseHandler<LevelUpCardResponse>
{
    private int cardID;
    /// <summary>
    /// Sort order of the deck panel when the request was made, reapplied after the level-up.
    /// </summary>
    private CardSortingType cardPanel_sortMethod;
    /// <summary>
    /// Page of the deck panel to show again after re-sorting.
    /// </summary>
    private int cardPanel_page;
    /// <summary>
    /// Set in Send and cleared at the end of a successful Handle.
    /// </summary>
    private LevelUpCardGOP nowGOP;

    public LevelUpCardRequestAndResponseHandler(int cardID, CardSortingType sortMethod, int page, Action<LevelUpCardResponse> callback = null) : base(callback)
    {
        this.cardID = cardID;
        this.cardPanel_sortMethod = sortMethod;
        this.cardPanel_page = page;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.LevelUpCardOperation; }
    }

    public override void Send()
    {
        nowGOP = new LevelUpCardGOP(cardID);
        GameOPResultCode GOPresult = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if (GOPresult.IsGeneralSuccsess())
        {
            LevelUpCardRequest request = new LevelUpCardRequest(cardID);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
        {
            ErrorHandle(GOPresult);
        }

    }

    public override void Handle(LevelUpCardResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            if (nowGOP != null)
            {

                // Personal cards use CardInfoPanel, the card list and the card page. Every other
                // type uses CharCardInfoPanel, the character list and the character page.
                ECardType cardType = BaseCardExcelManager.Instance.GetDataByID(cardID).cardType;
                if (cardType == ECardType.PersonalCard)
                {
                    // The level-up panel is given its data before nowGOP.execute changes the
                    // cached card.
                    OverlapUIManager.Instance.GetPanel<CardLevelUpPanel>(EUIPanelType.Popup).SetCardLevelUpData(OverlapUIManager.Instance.GetPanel<CardInfoPanel>(EUIPanelType.Panel));
                    OverlapUIManager.Instance.PopupDirectly<CardLevelUpPanel>();
                }
                else
                {
                    OverlapUIManager.Instance.GetPanel<CardLevelUpPanel>(EUIPanelType.Popup).SetCardLevelUpData(OverlapUIManager.Instance.GetPanel<CharCardInfoPanel>(EUIPanelType.Panel));
                    OverlapUIManager.Instance.PopupDirectly<CardLevelUpPanel>();
                }

                nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
                connectionController.UpdatePlayerStat();

                //final reward to update player info
                SingleFinalRewardData rewardData = new SingleFinalRewardData()
                {
                    rewardType = FinalRewardType.Experience,
                    quantity = nowGOP.levelUpExcel.acquireExp
                };
                // Applies the level-up's acquireExp as an Experience final reward to the cached
                // player data, after the level-up itself has been executed.
                ApplyFinalRewardGOP addRewardGOP = new ApplyFinalRewardGOP(rewardData);
                addRewardGOP.execute(ClientDataController.Instance.fromServerData.playerData);

                //updata sorting
                NewCardDeckPanel cardDeckPanel = OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel);
                // Reloaded first so the sort below works on the data just changed.
                cardDeckPanel.LoadALLData();
                if (cardType == ECardType.PersonalCard)
                {
                    cardDeckPanel.UpdateSortingCard(true, cardDeckPanel.allCards, cardPanel_sortMethod);
                    cardDeckPanel.ShowCardPage(cardPanel_page);
                }
                else
                {
                    cardDeckPanel.UpdateSortingCard(false, cardDeckPanel.allCharacter, cardPanel_sortMethod);
                    cardDeckPanel.ShowCharPage(cardPanel_page);
                }

                if (cardType == ECardType.PersonalCard)
                {
                    OverlapUIManager.Instance.GetPanel<CardInfoPanel>(EUIPanelType.Panel).UpDateCardData();
                }
                else
                {
                    OverlapUIManager.Instance.GetPanel<CharCardInfoPanel>(EUIPanelType.Panel).UpDateCardData();
                }

                // Cleared so a repeated success response for this handler skips the whole block.
                nowGOP = null;

                // Called a second time, now after the experience reward, so the stats include it.
                ConnectionController.Instance.UpdatePlayerStat();
            }
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }
}
