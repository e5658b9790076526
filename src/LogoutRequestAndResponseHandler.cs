/*
 * Logs the player out. Send posts a logout request. A successful response clears the stored login
 * type, persists it, signs out of Facebook if a session is active, and returns to the login
 * screen.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Facebook.Unity;

/// <summary>
/// Logout request resolve
/// </summary>
public class LogoutRequestAndResponseHandler : TemplateRequestAndResponseHandler<Dorvimex.Game.Photon.Operations.LogOutResponse>
{
   
    // Send data
    public LogoutRequestAndResponseHandler(
        System.Action<Dorvimex.Game.Photon.Operations.LogOutResponse> callback = null) : base(callback)
    {
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.LogOutOperation;
        }
    }
    public override void Send()
    {
        var request = new Dorvimex.Game.Photon.Operations.LogOutRequest(1);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void Handle(Dorvimex.Game.Photon.Operations.LogOutResponse Response)
    {
        if(Response.Result.IsGeneralSuccsess())
        {
            //Destroy token
            ClientDataController.Instance.clientLocalData.storeLoginType = Dorvimex.Game.Utilities.LoginType.None;         
            // Only the login type is reset before writing back; the stored player id and password
            // fields are left as they are.
            ClientDataController.Instance.clientLocalData.SetToPlayerPref();
            // The Facebook session is ended only when one is active, and before the return to the
            // login screen.
            if(FB.IsLoggedIn)
                FB.LogOut();
            connectionController.BackToLogin();
        }
        else
            ErrorHandle(Response.Result);
    }
}
