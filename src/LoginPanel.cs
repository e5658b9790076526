using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login page of the HoraTest scene: the player types an account name and logs in
/// through HoraTestGameController.
/// </summary>
public class LoginPanel : UIPanelBase {

    public InputField inpAccountName;

    public void OnClick_Login() {
        // Only the account name is trimmed before it is sent. The text box itself keeps any
        // spaces.
        HoraTestGameController.Instance.OnClick_LoginToPhoton(inpAccountName.text.Trim());
    }
}
