/*
 * Saves a deck with an optimistic local update. Send checks ModifyDeckGOP against cached data,
 * sends the deck and immediately updates the cache: a deck whose key is not yet known is queued as
 * unverified, and a known one is overwritten. It also tells the deck panel the save finished
 * before any reply arrives. Handle then settles the queue: a success with an unknown key gives the
 * oldest queued deck the server's key and stores it, while a failure with an unknown key drops
 * that queued deck.
 */
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using UnityEngine;

public class ModifyDeckRequestAndResponseHandler : TemplateRequestAndResponseHandler<ModifyDeckResponse>
{
    private DeckDBEntity deck;

    private ModifyDeckGOP nowGOP;

    public ModifyDeckRequestAndResponseHandler(DeckDBEntity deck, System.Action<ModifyDeckResponse> callback = null)
        : base(callback)
    {
        this.deck = deck;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.ModifyDeckOperation; }
    }

    public override void Send()
    {
        nowGOP = new ModifyDeckGOP(deck);
        var check = nowGOP.check(ClientDataController.Instance.fromServerData.playerData);
        if (check.IsGeneralSuccsess())
        {
            var req = new ModifyDeckRequest(deck);
            DorvimexPhotonClient.Instance.SendRequest(req);

            // New decks wait in notVerifyDeck until the server returns their key; the queue is
            // first-in first-out, so replies must come back in the order decks were sent.
            if (ClientDataController.Instance.fromServerData.playerData.playerDeck.ContainsKey(this.deck.Key) == false)
            {
                ClientDataController.Instance.fromServerData.notVerifyDeck.Enqueue(this.deck);
            }
            else {
                ClientDataController.Instance.fromServerData.playerData.playerDeck[this.deck.Key] = this.deck;
            }

            OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel).CallBackWhenSaveFinish();
        }
        else {
            ErrorHandle(check);
        }
    }
    public override void Handle(ModifyDeckResponse Response)
    {
        var playerData = ClientDataController.Instance.fromServerData.playerData;
        if (Response.Result.IsGeneralSuccsess())
        {
            // Example: decks A then B are sent as new. The first reply carries key 7, which is not
            // yet present, so A is dequeued, its Key is set to 7, and it is added. Dequeue throws
            // if the queue is empty.
            if (!playerData.playerDeck.ContainsKey(Response.DBEntity.Key))
            {
                var d = ClientDataController.Instance.fromServerData.notVerifyDeck.Dequeue();
                d.Key = Response.DBEntity.Key;
                playerData.playerDeck.Add(d.Key, d);
            }
            else
            {
                // For a known key, the server's entity replaces the local copy written in Send.
                playerData.playerDeck[Response.DBEntity.Key] = Response.DBEntity;
            }

        }
        else
        {
            if (!playerData.playerDeck.ContainsKey(Response.DBEntity.Key)) {
                ClientDataController.Instance.fromServerData.notVerifyDeck.Dequeue();
            }

            DorvimexLogger.LogError(Response.Result);
            ErrorHandle(Response.Result);
        }
    }
}
