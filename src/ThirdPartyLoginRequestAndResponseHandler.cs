/*
 * Logs in with a Facebook access token. The token's user id becomes the login token, and a hashed
 * value built from it fills the password field. Send checks the Photon client, registers
 * connection events, shows the loading panel on the older login UI and sends the request. Handle
 * follows the same success path as the password login: it stores the server time and login data,
 * then requests all player data. Errors run the base handling and hide the loading panel.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Libraries;
using Facebook.Unity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core;

/// <summary>
/// Log in request resolve for third party login authtication
/// </summary>
public class ThirdPartyLoginRequestAndResponseHandler : TemplateRequestAndResponseHandler<Dorvimex.Game.Photon.Operations.LogInResponse>
{
    // Variables
    private string playerID;
    private string pwd;

    // Send data
    public ThirdPartyLoginRequestAndResponseHandler(AccessToken accessToken,
        System.Action<Dorvimex.Game.Photon.Operations.LogInResponse> callback = null) : base(callback)
    {
        // UserId from the access token is used as it is; a null UserId would throw on ToLower
        // below.
        this.playerID = accessToken.UserId;
        string hashedPwd = ConvertToHashedString.StringToSha256ToB64(playerID.ToLower() + pwd);
        this.pwd = hashedPwd;
    }

    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.LogInOperation;
        }
    }
    public override void Send()
    {
        // Here the client check comes before RegisterEvent, so when the client is missing nothing
        // is registered and no failure popup is shown.
        if(DorvimexPhotonClient.Instance == null)
        { 
            DorvimexLogger.LogError("DorvimexPhotonClient not init");
            return;
        }
        connectionController.RegisterEvent();
        LoginData loginData = new LoginData()
        {
            LoginToken = playerID,
            Pwd = pwd,
        };
        #region Null data check
        // Only an exactly empty id stops the send, with a log entry and nothing shown to the user.
        if(loginData.LoginToken == string.Empty)
        {
            DorvimexLogger.LogError("Account name is required");
            return;
        }
        #endregion
        var request = new LogInRequest(loginData);
        //if new login bart version, connection panel hidden
        if(!GameDefinitions.Instance.UI_NEW_LOGIN_BART_VERSION)
            OverlapUIManager.Instance.ShowPanel<LoadingPanel>();
        // The loading panel is shown before this send only on the older login UI; ErrorHandle
        // hides it on failure, and the GetAllData handler hides it on success through its older-UI
        // branch.
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(Dorvimex.Game.Photon.Operations.LogInResponse Response)
    {
        if(Response.Result.IsGeneralSuccsess())
        {
            DorvimexLogger.Log(string.Format("Login Success! (account = {0})", 
                Response.loginData.PlayerKey));
            TimeControl.SetServerDatetime(Response.systemDateTime);
            ClientDataController.Instance.fromServerData.playerData.loginData = Response.loginData;
            connectionController.isLogin = true;

            //Request get all player data
            GetAllDataRequestAndResponseHandler handler = new GetAllDataRequestAndResponseHandler();
            handler.Send();
        }
        else
            ErrorHandle(Response.Result);
    }
    
    public override void ErrorHandle(Dorvimex.Game.Utilities.GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
        OverlapUIManager.Instance.HidePanel<LoadingPanel>();
    }
}
