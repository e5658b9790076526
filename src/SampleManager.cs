/*
 * Drives a sample screen from UI buttons: it routes the shared logger to the Unity console at
 * Start, loads the CSV tables and English localization, connects and logs in to a Photon server,
 * and sends an addition request. The buttons depend on order: data must be loaded before showing
 * it or connecting, the client must exist before logging in, and a successful login is required
 * before a sample request. Each request registers its response handler just before sending, and
 * the handler unregisters it. The sum is checked locally with SampleGOP before sending, executed
 * when the server agrees, and handed to Update through a flag to be written into the answer text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.IO;
using Dorvimex.Game;

/// <summary>
/// Sample game manager
/// Functions:
///     Main scene
/// </summary>
public class SampleManager : MonoBehaviour
{
    /// <summary>
    /// Set once the tables load; it gates showing data and connecting, and stops a second load.
    /// </summary>
    private bool isExcelLoaded = false;
    /// <summary>
    /// Set only by a successful login response; sample requests are refused until then.
    /// </summary>
    private bool isLogin = false;
    public InputField inpAccountName;
    public InputField inpNumber1;
    public InputField inpNumber2;
    public Text txtNumberAnswer;

    /// <summary>
    /// Holds the login data that SampleGOP checks and executes against.
    /// </summary>
    PlayerData playerData = new PlayerData();

    private void Start()
    {
        // Points DorvimexLogger's info, error and warning outputs at Unity's console.
        DorvimexLogger.m_logger = Debug.Log;
        DorvimexLogger.m_errorLogger = Debug.LogError;
        DorvimexLogger.m_warnLogger = Debug.LogWarning;

    }

    /// <summary>
    /// Written by delaySetAnswerText and consumed by Update, so server results reach the Text
    /// inside the frame loop.
    /// </summary>
    private bool hasNewAnswer = false;
    private string newAnswerStr = string.Empty;
    private void Update()
    {
        if (hasNewAnswer)
        {
            // The flag is cleared before the write; if two answers arrive within one frame only
            // the later string is shown.
            hasNewAnswer = false;
            this.txtNumberAnswer.text = newAnswerStr;
        }
    }
    #region button
    /// <summary>
    /// load excel data
    /// </summary>
    public void OnClick_LoadExcel()
    {
        if (!isExcelLoaded)
        {
            DorvimexLogger.Log("Start load excel");

            //load SampleExcelEntity
            GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");

            //load SampleExcelEntity2
            GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");

            // The flag is set before localization runs, so an exception there still leaves the
            // data marked as loaded.
            isExcelLoaded = true;

            //localization
            LocalizationConverter.Clear();
            // StartCoroutine runs the loader only up to its first yield before returning, so it
            // need not be finished by the next line.
            StartCoroutine(ClientWebDataLoader.Instance.LoadFile(null));
            string lang = "en";
            // LoadAsset returns null unless CSVData.unity3d is already in
            // DorvimexAssetBundleReader's cache, and then reading bytes below throws.
            var localizationTextAsset = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_" + lang, "Assets/Resources/CSVData/{0}.bytes", "CSVData.unity3d");
            // The TextAsset's raw bytes are fed to the converter through a MemoryStream for the
            // language code en.
            LocalizationConverter.abosrbOneLang(lang, new System.IO.MemoryStream(localizationTextAsset.bytes));
            Localizer.LanguageName = "en";
            Localizer.Clear();
            Localizer.Initialize();

            DorvimexLogger.Log(GameOPResultCode.Success.getDisplayString());
        }

    }

    /// <summary>
    /// show excel data
    /// </summary>
    public void OnClick_ShowExcelData()
    {
        if (isExcelLoaded)
        {
            //Validate sample (byID)
            SampleExcelEntity sampleTestData = SampleExcelManager.Instance.GetDataByID("id02");
            DorvimexLogger.Log(sampleTestData.ToString());

            //Validate sample (byID 2)
            SampleExcelEntity sampleTestData2 = SampleExcelManager.Instance.getDataByIntID(3);
            DorvimexLogger.Log(sampleTestData2.ToString());

            //find all 
            DorvimexLogger.Log("== Show All Data ==");
            foreach (SampleExcelEntity sample in SampleExcelManager.Instance.GetList)
            {
                DorvimexLogger.Log(sample.ToString());
            }
        }
        else
            DorvimexLogger.LogError("Requeire Excel loaded");
    }

    /// <summary>
    /// Connect to Photon Server
    /// </summary>
    public void OnClick_ConnectToPhoton()
    {
        if (isExcelLoaded)
        {
            //Setup photon data
            DorvimexPhotonClient photonClient = DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);

            //開始連結
            photonClient.Initialize();
        }
        else
            DorvimexLogger.LogError("Requeire Excel loaded");
    }

    /// <summary>
    /// Login photon server
    /// </summary>
    public void OnClick_LoginToPhoton()
    {
        if (DorvimexPhotonClient.Instance == null)
        {
            DorvimexLogger.LogError("DorvimexPhotonClient not init");
            return;
        }
        //驗證帳號輸入
        string account = inpAccountName.text;
        // Only an empty string is rejected; whitespace passes.
        if (account == string.Empty)
        {
            DorvimexLogger.LogError("Account name is required");
            return;
        }

        DorvimexLogger.Log("Start login with account name =" + account);

        //註冊登入 callback
        DorvimexPhotonClient.Instance.registerCallback<LogInResponse>(OnLoginResponse);

        //login
        LogInRequest request = new LogInRequest(
            new LoginData
            {
                LoginToken = account
            });

        // The response handler was registered above, before this send, so it is in place for the
        // reply.
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    private void OnLoginResponse(LogInResponse response)
    {
        // Unregistered first, so it handles one reply whatever the result; a failed login logs
        // nothing and leaves isLogin false.
        DorvimexPhotonClient.Instance.unregisterCallback<LogInResponse>();

        if (response.Result.IsGeneralSuccsess())
        {
            DorvimexLogger.Log(string.Format("Login Success! (account = {0})", response.loginData.PlayerKey));
            // Storing loginData lets later SampleGOP checks run against this player.
            playerData.loginData = response.loginData;
            isLogin = true;
        }
    }

    /// <summary>
    /// Send Sample request to server
    /// </summary>
    public void OnClick_SendSampleRequest()
    {
        if(DorvimexPhotonClient.Instance == null)
        {
            DorvimexLogger.LogError("DorvimexPhotonClient not init");
            return;
        }

        if (!isLogin)
        {
            DorvimexLogger.LogError("DorvimexPhotonClient not login");
            return;
        }

        //驗證輸入數字
        int num1 = 0;
        int num2 = 0;
        // Convert.ToInt32 throws FormatException for text like 12a or an empty field and
        // OverflowException for 3000000000; either aborts before any request.
        try
        {
            num1 = Convert.ToInt32(inpNumber1.text);
            num2 = Convert.ToInt32(inpNumber2.text);
        }
        catch (Exception )
        {
            DorvimexLogger.LogError("input is not integer");
            return;
        }

        SampleGOP gop = new SampleGOP(num1, num2);

        // Validated locally first; a failing check is shown directly and nothing is sent.
        var result = gop.check(this.playerData);

        if (!result.IsGeneralSuccsess())
        {
            //失敗 直接顯示結果
            this.txtNumberAnswer.text = result.getDisplayString();
            return;
        }


        //註冊 callback
        DorvimexPhotonClient.Instance.registerCallback<SampleResponse>(OnSampleRequest);

        // The same two numbers that passed the local check are sent.
        SampleRequest request = new SampleRequest(num1, num2);

        DorvimexPhotonClient.Instance.SendRequest(request);

    }

    /// <summary>
    /// Rebuilds the operation from the input fields as they read when the reply arrives, executes
    /// it against playerData and queues its sum; a failure code is queued as display text instead.
    /// </summary>
    private void OnSampleRequest(SampleResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            int num1 = Convert.ToInt32(inpNumber1.text);
            int num2 = Convert.ToInt32(inpNumber2.text);

            SampleGOP gop = new SampleGOP(num1, num2);
            
            gop.execute(this.playerData);

            // The sum goes through delaySetAnswerText, so it appears on the next Update.
            delaySetAnswerText(gop.plusResult.ToString());
        }
        else
        {
            //失敗 直接顯示結果
            delaySetAnswerText(response.result.getDisplayString());
        }

        //取消註冊 callback
        DorvimexPhotonClient.Instance.unregisterCallback<SampleResponse>(OnSampleRequest);
    }

    private void delaySetAnswerText(string str)
    {
        // Only records the string and raises the flag; Update performs the write.
        hasNewAnswer = true;
        newAnswerStr = str;
    }

    #endregion
}
