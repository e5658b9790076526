/*
 * Deletes a deck by key and times the round trip. Send starts a stopwatch. If the key is in the
 * cached playerDeck, it sends a DeleteDeckRequest and removes the deck from the cache straight
 * away, without waiting for the reply. Otherwise it dequeues one entry from notVerifyDeck and
 * sends nothing. Either way, the deck panel's save-finished callback runs at once. Handle stops
 * the stopwatch, logs the elapsed milliseconds and passes a failed result to ErrorHandle.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using System.Diagnostics;
using System.Collections.Generic;
using FenleLin;

public class DeleteDeckRequestAndResponseHandler : TemplateRequestAndResponseHandler<DeleteDeckResponse>
{
    /// <summary>
    /// Started in Send and read in Handle, so Handle needs Send to have run first.
    /// </summary>
    private Stopwatch stopwatch;
    private int deckKey;

    public DeleteDeckRequestAndResponseHandler(int deckKey, Action<DeleteDeckResponse> callback = null) : base(callback)
    {
        this.deckKey = deckKey;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.DeleteDeckOperation; }
    }

    public override void Send()
    {
        stopwatch = Stopwatch.StartNew();
        if(ClientDataController.Instance.fromServerData.playerData.playerDeck.ContainsKey(deckKey))
        {
            DeleteDeckRequest request = new DeleteDeckRequest(deckKey);
            DorvimexPhotonClient.Instance.SendRequest(request);

            ClientDataController.Instance.fromServerData.playerData.playerDeck.Remove(deckKey);
        }
        else
        {
            // Reached when the key is not among the cached decks; no request is sent in this
            // branch.
            ClientDataController.Instance.fromServerData.notVerifyDeck.Dequeue();
        }


        OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel)
            .CallBackWhenSaveFinish();

    }

    public override void Handle(DeleteDeckResponse Response)
    {
        stopwatch.Stop();
        DorvimexLogger.LogError("StopWatchTime:" + stopwatch.ElapsedMilliseconds);
        if (Response.Result.IsGeneralSuccsess())
        {
        }
        else
        {
            ErrorHandle(Response.Result);
        }
    }

    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
    }


}
