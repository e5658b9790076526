/*
 * Sends one flag name and value through the multi-flag operation. Unlike the single-flag handler,
 * it changes no local player data, either when sending or on success. On failure, ErrorHandle runs
 * the base handling and then hides the loading panel.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

/// <summary>
/// Set player multi flag request resolve
/// </summary>
public class SetPlayerMultiFlagRequestAndResponseHandler : TemplateRequestAndResponseHandler<SetPlayerMultiFlagResponse>
{
    // Variables
    private string flagName = string.Empty;
    /// <summary>
    /// flagName and flagValue are passed to SetPlayerMultiFlagRequest unchanged.
    /// </summary>
    private string flagValue = string.Empty;

    // Send data
    public SetPlayerMultiFlagRequestAndResponseHandler(string flagName, string flagValue,
        System.Action<SetPlayerMultiFlagResponse> callback = null) : base(callback)
    {
        this.flagName = flagName;
        this.flagValue = flagValue;
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.SetPlayerMultiFlagOperation;
        }
    }
    public override void Send()
    {
        SetPlayerMultiFlagRequest request = new SetPlayerMultiFlagRequest(flagName, flagValue);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(SetPlayerMultiFlagResponse Response)
    {
        if(Response.result.IsGeneralSuccsess())
        {
            //NOTING
        }
        else
            ErrorHandle(Response.result);
    }
    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        // Base error handling runs first, then the loading panel is hidden.
        base.ErrorHandle(errorCode);
        OverlapUIManager.Instance.HidePanel<LoadingPanel>();
    }
}
