/*
 * Sends a new self-introduction text to the server without any local check. Only after a
 * successful response does it write the same text into the local player entity and ask the main
 * panel and the player info popup to redraw their player data. A failed result goes to ErrorHandle
 * and leaves the local text unchanged.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Change player self introduction request resolve
/// </summary>
public class ChangePlayerSelfIntroductionRequestAndResponseHandler : TemplateRequestAndResponseHandler<ChangePlayerSelfIntroductionResponse>
{
    // Variables
    private string selfIntroductionToChange = string.Empty;
   	
    // Send data
    public ChangePlayerSelfIntroductionRequestAndResponseHandler(string selfIntroductionToChange,
        System.Action<ChangePlayerSelfIntroductionResponse> callback = null) : base(callback)
    {
        // Kept until the response arrives, because Handle copies this value into local data
        // instead of reading any text back from the response.
        this.selfIntroductionToChange = selfIntroductionToChange;
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.ChangePlayerSelfIntroductionOperation;
        }
    }
    public override void Send()
    {
        ChangePlayerSelfIntroductionRequest request = new ChangePlayerSelfIntroductionRequest(selfIntroductionToChange);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(ChangePlayerSelfIntroductionResponse Response)
    {
        if(Response.Result.IsGeneralSuccsess())
        {
            //Update self introduction
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.SelfIntroduction = selfIntroductionToChange;

            //Update data
            OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdatePlayerData();
            OverlapUIManager.Instance.GetPanel<PlayerInfoPanel>(EUIPanelType.Popup).UpdatePlayerData();
        }
        else
            ErrorHandle(Response.Result);
    }
}
