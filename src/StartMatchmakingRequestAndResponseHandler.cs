/*
 * Requests matchmaking with a deck and drives the matchmaking popup and flags. Send always marks
 * the panel as sending and sends the request. If not already matching, it first takes a screenshot
 * through the canvas camera's blur effect. The screenshot callback shows the popup with cancel
 * disabled, sets isMatching and clears commandCanRunImmediately. A successful response enables
 * cancel and marks success. A failure closes the popup, marks failure, restores both flags and
 * goes to ErrorHandle.
 */
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
using System.Collections.Generic;
using FenleLin;

public class StartMatchmakingRequestAndResponseHandler : TemplateRequestAndResponseHandler<StartMatchmakingResponse>
{
    private int deckID;

    public StartMatchmakingRequestAndResponseHandler(int deckID, Action<StartMatchmakingResponse> callback = null) : base(callback)
    {
        this.deckID = deckID;
    }

    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.StartMatchmakingOperation; }
    }

    public override void Send()
    {
        OverlapUIManager.Instance.GetPanel<MatchIsMakingPanel>(EUIPanelType.Popup).StartSendMatch();
        // While isMatching is already true, the screenshot and popup are skipped and only the
        // request is sent again.
        if(!connectionController.isMatching)
        {
            List<BlurEffect> blurEffects = new List<BlurEffect>();
            blurEffects.Add(OverlapUIManager.Instance.myCanvas.worldCamera.GetComponent<BlurEffect>());

            List<int> cameraSlot = new List<int>();
            cameraSlot.Add(0);
            Action todo1 = () =>
            {
                // Cancel stays disabled until a success response enables it in Handle.
                OverlapUIManager.Instance.GetPanel<MatchIsMakingPanel>(EUIPanelType.Popup).DisableCancelMatchButton();
                OverlapUIManager.Instance.PopupDirectly<MatchIsMakingPanel>();
                connectionController.isMatching = true;
                connectionController.commandCanRunImmediately = false;
            };
            ScreenShotManager.Instance.TakeScreenShot(blurEffects, cameraSlot, todo1);
        }

        StartMatchmakingRequest request = new StartMatchmakingRequest(deckID);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(StartMatchmakingResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            OverlapUIManager.Instance.GetPanel<MatchIsMakingPanel>(EUIPanelType.Panel).EnableCancelMatchButton();
            OverlapUIManager.Instance.GetPanel<MatchIsMakingPanel>(EUIPanelType.Panel).SendMatchSuccess();
        }
        else
        {
            OverlapUIManager.Instance.ClosePopupDirectly<MatchIsMakingPanel>();
            OverlapUIManager.Instance.GetPanel<MatchIsMakingPanel>(EUIPanelType.Panel).SendMatchFail();
            connectionController.isMatching = false;
            connectionController.commandCanRunImmediately = true;
            ErrorHandle(Response.Result);
        }
    }
}
