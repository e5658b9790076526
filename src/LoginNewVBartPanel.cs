/// <summary>
/// The login page of the "Bart" layout (GameDefinitions.UI_NEW_LOGIN_BART_VERSION);
/// it logs in as LoginPanelNew does.
/// </summary>
public class LoginNewVBartPanel : LoginPanelNew
{
}
