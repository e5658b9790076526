/*
 * Runs one login round trip. The constructor keeps the player ID, login type and a password that
 * is hashed unless the caller says it already is. Send checks for a client and a non-empty token,
 * then sends a LogInRequest through the Photon client instance. On success, Handle records the
 * server time and login data, marks the connection logged in and starts the all-data request.
 * Failures go to ErrorHandle, which shows a popup and, for a wrong account or password, clears the
 * saved credentials.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core;
using Dorvimex.SevenSouls.Utilities.Localization;

/// <summary>
/// Log in request resolve
/// </summary>
public class LoginRequestAndResponseHandler : TemplateRequestAndResponseHandler<Dorvimex.Game.Photon.Operations.LogInResponse>
{
    // Variables
    private string playerID;
    private string pwd;
    private LoginType loginType;

    // Send data
    public LoginRequestAndResponseHandler(string playerID, string pwd, LoginType loginType, 
        System.Action<Dorvimex.Game.Photon.Operations.LogInResponse> callback = null, bool isPasswordHashed = false) : base(callback)
    {
        this.playerID = playerID;
        this.loginType = loginType;
        // The lowercased player ID is put in front of the password before hashing, so ID case does
        // not change the result and equal passwords hash differently per account.
        string hashedPwd = ConvertToHashedString.StringToSha256ToB64(playerID.ToLower() + pwd);
        // A caller-supplied hashed password is kept unchanged.
        this.pwd = isPasswordHashed ? pwd : hashedPwd;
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
        // Registration happens before the client check, so it takes place even when the send is
        // aborted.
        connectionController.RegisterEvent();
        if(DorvimexPhotonClient.Instance == null)
        {
            DorvimexLogger.LogError("DorvimexPhotonClient not init");
            connectionController.CreateFailConnectPopup();
            return;
        }
        LoginData loginData = new LoginData()
        {
            LoginToken = playerID,
            Pwd = pwd,
            LoginMethod = loginType,
        };
        #region Null data check
        // Only an exactly empty token stops the send, and no popup is shown here.
        if(loginData.LoginToken == string.Empty)
        {
            DorvimexLogger.LogError("Account token is required");
            return;
        }
        #endregion
        var request = new LogInRequest(loginData);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(Dorvimex.Game.Photon.Operations.LogInResponse Response)
    {
        if(Response.Result.IsGeneralSuccsess())
        {
            DorvimexLogger.Log(string.Format("Login Success! (account = {0})", 
                Response.loginData.PlayerKey));
            // Server time and login data are stored before the follow-up request is sent.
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
    public override void ErrorHandle(GameOPResultCode errorCode)
    {
        base.ErrorHandle(errorCode);
        OneButtonPopUpPanel panel = OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
        // A wrong account or password shows the WrongPassword text; any other code shows
        // ClientFailToConnect.
        panel.SetText(Localizer.GetLocalization("UITextCategory", errorCode == GameOPResultCode.NoAccountOrPasswordError ? "WrongPassword" : "ClientFailToConnect"));
        panel.ButtonDel = ()=>{connectionController.BackToLogin();};
        if (errorCode != GameOPResultCode.NoAccountOrPasswordError)
            return;

        // Only this error clears the saved login type, ID and password and writes them to player
        // prefs; other errors keep them.
        ClientDataController.Instance.clientLocalData.storeLoginType = LoginType.None;
        ClientDataController.Instance.clientLocalData.storePlayerID = string.Empty;
        ClientDataController.Instance.clientLocalData.storePlayerPassword = string.Empty;
        ClientDataController.Instance.clientLocalData.SetToPlayerPref();
    }
}
