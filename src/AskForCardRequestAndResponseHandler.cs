/*
 * Asks the server for copies of one card. Send works out how many to ask for from the card's
 * rarity and the player's arena level. It then checks the request locally through an AskForCardGOP
 * and sends it only if that check passes. The same GOP is kept in nowGOP so Handle can apply it to
 * local player data once the server reports success. Local and server failures both go to
 * ErrorHandle, which logs through the base class.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class AskForCardRequestAndResponseHandler : TemplateRequestAndResponseHandler<AskForCardResponse>
{
    int cardID;
    public AskForCardRequestAndResponseHandler(int cardID, Action<AskForCardResponse> callback = null) : base(callback)
    {
        this.cardID = cardID;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.AskForCardOperation; }
    }

    AskForCardGOP nowGOP;
    public override void Send()
    {
        CardRarityType rarityType = BaseCardExcelManager.Instance.GetDataByID(cardID).rarityType;
        UnionDonationExcelEntity unionDonationExcelEntity = UnionDonationExcelManager.Instance.GetEntityByArenaLv(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ArenaLV);
        // Only normal and rare rarities map to a field of the donation row chosen by the player's
        // ArenaLV. Any other rarity leaves this at 0, which still goes through the GOP check and,
        // if that passes, to the server.
        int numberToAsk = 0;
        switch (rarityType)
        {
            case CardRarityType.normal:
                numberToAsk = unionDonationExcelEntity.singleRequestNumber_Normal;
                break;
            case CardRarityType.rare:
                numberToAsk = unionDonationExcelEntity.singleRequestNumber_Rare;
                break;
            default:
                break;
        }
        nowGOP = new AskForCardGOP(cardID, numberToAsk);
        var resultCode = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if (resultCode.IsGeneralSuccsess())
        {
            var request = new AskForCardRequest(cardID, numberToAsk);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
        {
            this.ErrorHandle(resultCode);
        }
    }

    public override void Handle(AskForCardResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            // Send must have run on this instance first, because nowGOP is only created there.
            nowGOP.execute(ClientDataController.Instance.fromServerData.playerData);
        }
        else
        {
            this.ErrorHandle(Response.Result);
        }
    }
    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
    }
}
