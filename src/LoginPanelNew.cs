using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

/// <summary>
/// The login page: the player types an account name and a password and logs in
/// (ConnectionController.SendLoginRequest). The last account is filled in; if its login is still
/// stored (it is cleared by logout and by a refused login), the first showing logs in with it.
/// The device keeps the password only as the hash the login sends.
/// </summary>
public class LoginPanelNew : UIPanelBase
{
    public InputField inpAccountName;
    public InputField inpPassword;

    private bool autoLoginChecked = false;

    protected override void OnShow()
    {
        base.OnShow();

        var localData = ClientDataController.Instance.clientLocalData;
        inpAccountName.text = localData.storePlayerID ?? string.Empty;
    }

    public override void OnShowOver()
    {
        base.OnShowOver();

        if (!autoLoginChecked)
        {
            autoLoginChecked = true;

            var localData = ClientDataController.Instance.clientLocalData;
            if (localData.storeLoginType == LoginType.Normal
                && !string.IsNullOrEmpty(localData.storePlayerID)
                && !string.IsNullOrEmpty(localData.storePlayerPassword))
            {
                StartCoroutine(AutoLogin());
            }
        }
    }

    // Waits a frame, so that the login starts after the page has become the current panel.
    private IEnumerator AutoLogin()
    {
        yield return null;
        var localData = ClientDataController.Instance.clientLocalData;
        ConnectionController.Instance.SendLoginRequest(localData.storePlayerID, localData.storePlayerPassword, LoginType.Normal, true);
    }

    public void OnClick_Login()
    {
        string account = inpAccountName.text.Trim();
        string password = inpPassword.text;

        var localData = ClientDataController.Instance.clientLocalData;
        localData.storeLoginType = LoginType.Normal;
        localData.storePlayerID = account;
        localData.storePlayerPassword = ConvertToHashedString.StringToSha256ToB64(account.ToLower() + password);
        localData.SetToPlayerPref();

        ConnectionController.Instance.SendLoginRequest(account, password, LoginType.Normal);
    }
}
