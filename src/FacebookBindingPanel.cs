using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

/// <summary>
/// After a Facebook login from the options: asks whether to bind this account to the Facebook account.
/// retData is the account the Facebook account is bound to already (null when it is bound to none);
/// it is shown so the player knows what the binding replaces.
/// </summary>
public class FacebookBindingPanel : UIPopupBase
{
    private const string s_UIFacebookBinding = "UIFacebookBinding";

    public Text messageText;
    public GameObject previousAccountObject;
    public Text previousNameText;
    public Text previousLevelText;
    public Text previousEloText;
    public GameObject confirmButtonObject;

    private bool isBoundToMe;

    /// <summary>
    /// Tapping the black background does not close it, so the player must choose confirm or cancel;
    /// cancel may log out of Facebook.
    /// </summary>
    public override bool AutoHideByBlackBackground
    {
        get { return false; }
    }

    public void InitData(PlayerDBEntity retData)
    {
        PlayerDBEntity me = ClientDataController.Instance.fromServerData.playerData.playerDBEntity;
        // Accounts are compared by PlayerKey, not by reference.
        isBoundToMe = retData != null && retData.PlayerKey == me.PlayerKey;
        // Exactly one of three states: bound to me, bound to another account, or bound to none.
        bool boundToOther = retData != null && !isBoundToMe;

        previousAccountObject.SetActive(boundToOther);
        if (boundToOther)
        {
            previousNameText.text = retData.AccountName;
            previousLevelText.text = retData.AccountLevel.ToString();
            previousEloText.text = retData.ELO.ToString();
        }

        // Each state has its own message: already bound, overwrite the other binding, or ask to
        // bind.
        string messageID = isBoundToMe ? "BindingAlready" : (boundToOther ? "BindingOverwrite" : "BindingAsk");
        messageText.text = Localizer.GetLocalization(s_UIFacebookBinding, messageID);
        // When it is bound to me already, only cancel is offered.
        confirmButtonObject.SetActive(!isBoundToMe);
    }

    public void OnClick_Confirm()
    {
        AccessToken token = AccessToken.CurrentAccessToken;
        // There is nothing to send without a token, or when the account is already bound to me.
        if (isBoundToMe || token == null)
        {
            OverlapUIManager.Instance.ClosePopupDirectly<FacebookBindingPanel>();
            return;
        }

        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        // The Facebook user id is sent as the login token, together with the current account's key
        // and password.
        LoginData bindingData = new LoginData()
        {
            PlayerKey = playerData.playerDBEntity.PlayerKey,
            Pwd = playerData.loginData.Pwd,
            LoginToken = token.UserId,
            LoginMethod = LoginType.Facebook,
        };

        // The popup is closed before the waiting panel opens, so both are never shown at once.
        OverlapUIManager.Instance.ClosePopupDirectly<FacebookBindingPanel>();
        OverlapUIManager.Instance.PopupDirectly<WaitingPanel>();

        BindingWithFacebookRequestAndResponseHandler handler = new BindingWithFacebookRequestAndResponseHandler(bindingData, null);
        handler.Send();
    }

    public void OnClick_Cancel()
    {
        OverlapUIManager.Instance.ClosePopupDirectly<FacebookBindingPanel>();

        // the Facebook login was only made for the binding
        if (!isBoundToMe && FB.IsLoggedIn)
        {
            FB.LogOut();
        }
    }
}
