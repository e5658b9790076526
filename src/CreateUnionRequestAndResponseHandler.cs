/*
 * Creates a union with the given name. Send forwards the name with no local check. On success
 * Handle stores the returned union data as the player's union, then opens the union view of the
 * social panel; failures are logged by the base ErrorHandle.
 */
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;

public class CreateUnionRequestAndResponseHandler : TemplateRequestAndResponseHandler<CreateUnionResponse>
{
    string unionName;
    public CreateUnionRequestAndResponseHandler(string unionName, Action<CreateUnionResponse> callback = null) : base(callback)
    {
        this.unionName = unionName;
    }
    public override PhotonOperationCode Code
    {
        get { return PhotonOperationCode.CreateUnionOperation; }
    }

    public override void Send()
    {
        var request = new CreateUnionRequest(unionName);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(CreateUnionResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            // Set before the panel call, so player data already holds the new union when
            // ShowUnionPanel runs.
            ClientDataController.Instance.fromServerData.playerData.playerUnion = Response.unionData;
            OverlapUIManager.Instance.GetPanel<SocialPanel>(EUIPanelType.Panel).ShowUnionPanel();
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
