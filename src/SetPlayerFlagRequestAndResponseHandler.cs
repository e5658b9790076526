/*
 * Sets or clears one named player flag. Send sends the request and then, without waiting for the
 * response, changes the local playerFlag dictionary. Clearing removes the entry if present;
 * otherwise the entry is replaced by a new entity carrying the player's key, the flag name and the
 * value. Handle does nothing on success, and any error goes to ErrorHandle, which also hides the
 * loading panel.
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
/// Set player flag request resolve
/// </summary>
public class SetPlayerFlagRequestAndResponseHandler : TemplateRequestAndResponseHandler<SetPlayerFlagResponse>
{
    // Variables
    private string flagName = string.Empty;
    private string flagValue = string.Empty;
    private bool isClearFlag = false;

    // Send data
    public SetPlayerFlagRequestAndResponseHandler(string flagName, string flagValue, bool isClearFlag = false, 
        System.Action<SetPlayerFlagResponse> callback = null) : base(callback)
    {
        this.flagName = flagName;
        this.flagValue = flagValue;
        this.isClearFlag = isClearFlag;
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.SetPlayerFlagOperation;
        }
    }
    public override void Send()
    {
        SetPlayerFlagRequest request = new SetPlayerFlagRequest(flagName, flagValue, isClearFlag);
        DorvimexPhotonClient.Instance.SendRequest(request);
        // The local dictionary is updated right after the request is sent, not in Handle.
        if(isClearFlag)
        {
            // Removing only a present key makes clearing an unknown flag a no-op locally, while
            // the clear request is still sent.
            if(ClientDataController.Instance.fromServerData.playerData.playerFlag.ContainsKey(flagName))
                ClientDataController.Instance.fromServerData.playerData.playerFlag.Remove(flagName);
        }
        else
        {
            PlayerFlagDBEntity entity = new PlayerFlagDBEntity()
            {
                playerKey = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey,
                flagName = flagName,
                flagValue = flagValue
            };
            // Indexer assignment adds a new entry or overwrites the one with the same name, so
            // repeated sets keep one entry per flag.
            ClientDataController.Instance.fromServerData.playerData.playerFlag[flagName] = entity;
        }
    }

    public override void Handle(SetPlayerFlagResponse Response)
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
        base.ErrorHandle(errorCode);
        OverlapUIManager.Instance.HidePanel<LoadingPanel>();
    }
}
