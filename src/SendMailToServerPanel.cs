/*
 * Popup with a text field whose contents are sent to the server as a message to the admin; the
 * field is cleared each time the popup opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendMailToServerPanel:UIPopupBase
{
    public InputField inputField;
    /// <summary>
    /// Returns false, so the black background does not hide this popup.
    /// </summary>
    public override bool AutoHideByBlackBackground
    {
        get
        {
            return false;
        }
    }

    public override void OnShowAnimationOver()
    {
        base.OnShowAnimationOver();
        inputField.text = string.Empty;
    }

    public void OnClick_Send()
    {
        var _info = inputField.text;
        ConnectionController.Instance.SendUserSendMailToAdminRequest(_info);
    }

    public void OnClick_Close()
    {
        OverlapUIManager.Instance.ClosePopupDirectly<SendMailToServerPanel>();
    }
}
