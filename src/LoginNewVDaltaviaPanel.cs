/// <summary>
/// The login page of the "Daltavia" layout (GameDefinitions.UI_NEW_LOGIN_DALTAVIA_VERSION);
/// it logs in as LoginPanelNew does.
/// </summary>
public class LoginNewVDaltaviaPanel : LoginPanelNew
{
}
