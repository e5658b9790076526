/*
 * Asks the server to stop matchmaking and, on success, undoes the matchmaking UI state. Send sends
 * a CancelMatchmakingRequest built with 0. On success Handle closes the matchmaking popup,
 * reactivates the black panel, clears connectionController.isMatching and then calls RunAction. A
 * failed result goes to ErrorHandle, which here only defers to the base implementation.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
using FenleLin;

public class CancelMatchmakingRequestAndResponseHandler : TemplateRequestAndResponseHandler<CancelMatchmakingResponse>
{
    public CancelMatchmakingRequestAndResponseHandler(Action<CancelMatchmakingResponse> callback = null) : base(callback)
    {

    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.CancelMatchmakingOperation; }
    }

    public override void Send()
    {
        CancelMatchmakingRequest request = new CancelMatchmakingRequest(0);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(CancelMatchmakingResponse response)
    {
        if (response.Result.IsGeneralSuccsess())
        {
            OverlapUIManager.Instance.ClosePopupDirectly<MatchIsMakingPanel>();
            OverlapUIManager.Instance.GetPanel<BlackPanel>(EUIPanelType.Panel).ReactivePanelAndBar();
            // Cleared before RunAction, so anything RunAction runs already sees matchmaking as
            // stopped.
            connectionController.isMatching = false;
            connectionController.RunAction();
        }
        else
        {
            ErrorHandle(response.Result);
        }

    }
    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
    }

}
