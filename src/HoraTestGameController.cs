/*
 * Boots a networked test session. The boot sequence hooks logging, downloads data and loads the
 * tables and English localization, shows the login panel and connects the Photon client. A login
 * click then starts a chain of one-shot callbacks: login, then fetching all player data, then a
 * matchmaking request. Network callbacks only put events on a locked queue. Update takes one event
 * per frame and hands it to the battle controller, which is set up when matchmaking starts and
 * then fed player inputs.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;

public class HoraTestGameController : MonoBehaviour {

    #region Singleton
    private static HoraTestGameController mInstance = null;

    public static HoraTestGameController Instance 
    {
        get
        {
            return mInstance;
        }
    }

    #endregion

    public ClientBattleControllerBase battleController;
    public OverlapUIManager uiController;
    public WorldFlatUIManager worldUIController;

    private bool isExcelLoaded = false;
    private bool isLogin = false;

    /// <summary>
    /// Hand-off between network callbacks and the main loop: callbacks enqueue under lockEvents,
    /// and Update dequeues.
    /// </summary>
    public Queue<EventBase> eventQueue = new Queue<EventBase>();
    /// <summary>
    /// Assigned only in Start, together with a fresh eventQueue, so callbacks that enqueue must not
    /// fire before Start has run.
    /// </summary>
    public object lockEvents;
    private Dorvimex.Game.Data.LoginData loginData = new Dorvimex.Game.Data.LoginData();

    private void OnApplicationQuit()
    {
        DorvimexPhotonClient.Instance.Disconnect();
    }

    private void Awake()
    {
        // Each Awake overwrites the static instance, so Instance returns the most recently
        // awakened controller.
        mInstance = this;
    }

    void Start() {
        lockEvents = new object();
        eventQueue = new Queue<EventBase>();
        StartCoroutine(init());
    }

    void Update() {
        // Until logged in, each frame checks whether the client is missing or in the FailToConnect
        // or None state; if so, a client for the configured device type is fetched and initialized
        // again.
        if(!isLogin) {
            if (DorvimexPhotonClient.Instance == null || DorvimexPhotonClient.Instance.State == PhotonClientState.FailToConnect || DorvimexPhotonClient.Instance.State == PhotonClientState.None) {
                DorvimexPhotonClient clientInstance = DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
                clientInstance.Initialize();
            }
        }
        // At most one event is handled per frame; the lock covers only the dequeue, so handlers
        // run outside it.
        if(eventQueue.Count > 0)
        {
            EventBase evt = null;
            lock(lockEvents)
            {
                evt = eventQueue.Dequeue();
            }
            // Only matchmaking-start and battle-input events are acted on; any other queued type,
            // such as PlayerPassEmojiEvent, is dequeued and dropped.
            if (evt is StartMatchmakingEvent)
            {
                Handle_StartMatchmakingEvent((StartMatchmakingEvent)evt);
            }
            else if(evt is BattlePlayerInputEvent)
            {
                Handle_BattlePlayerInputEvent((BattlePlayerInputEvent)evt);
            }
        }
    }

    public System.Collections.IEnumerator init() {
        // Logging hooks are set first, so later logs, including those from LoadExcel, reach the
        // Unity console.
        Dorvimex.Core.Libraries.DorvimexLogger.m_logger = Debug.Log;
        Dorvimex.Core.Libraries.DorvimexLogger.m_errorLogger = Debug.LogError;
        Dorvimex.Core.Libraries.DorvimexLogger.m_warnLogger = Debug.LogWarning;

        uiController.Init(false);
        // LoadExcel is the callback of the data download, so the tables exist before
        // ConnetToPhoton below, which refuses to connect without them.
        yield return ClientWebDataLoader.Instance.LoadFile(LoadExcel);
        yield return new WaitForSeconds(1f);
        var test = Dorvimex.Game.Utilities.GameDefinitions.Instance;
        LoginPanel loginPanel = uiController.ShowPanel<LoginPanel>();
        ConnetToPhoton();
        ClientDataController.Instance.Init();
    }

    public void LoadExcel() {
        // The flag makes repeat calls do nothing, so tables and localization load only once.
        if (!isExcelLoaded) {
            Dorvimex.Core.Libraries.DorvimexLogger.Log("Start load excel");
            Dorvimex.Game.Utilities.GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");
            Dorvimex.Game.Utilities.GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");
            isExcelLoaded = true;

            LocalizationConverter.Clear();
            string lang = "en";
            // English localization is read as raw bytes from the data asset bundle and fed to the
            // converter; Localizer is reset and initialized with that language afterwards.
            TextAsset textAsset = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_" + lang, "Assets/Resources/CSVData/{0}.bytes", ClientWebDataLoader.DATA_BUNDLE);
            LocalizationConverter.abosrbOneLang(lang, new System.IO.MemoryStream(textAsset.bytes));

            Localizer.LanguageName = lang;
            Localizer.Clear();
            Localizer.Initialize();
            
            Dorvimex.Core.Libraries.DorvimexLogger.Log(Dorvimex.Game.GameOP.GOPResultCodeExtension.getDisplayString(Dorvimex.Game.Utilities.GameOPResultCode.Success));
        }
    }

    public void ConnetToPhoton() {
        if (isExcelLoaded) {
            DorvimexPhotonClient clientInstance = DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
            clientInstance.Initialize();
        }
        else {
            Dorvimex.Core.Libraries.DorvimexLogger.LogError("Requeire Excel loaded");
        }
    }

    public void OnClick_LoginToPhoton(string accountName) {
        if(DorvimexPhotonClient.Instance == null) {
            Dorvimex.Core.Libraries.DorvimexLogger.LogError("DorvimexPhotonClient not init");
            return;
        }
        string account = accountName;
        if(account == string.Empty) {
            Dorvimex.Core.Libraries.DorvimexLogger.LogError("Account name is required");
            return;
        }
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Start login with account name =" + account);
        // Each response handler in this chain unregisters itself before acting, then registers the
        // next handler and sends the next request.
        DorvimexPhotonClient.Instance.registerCallback<LogInResponse>(OnLoginResponse);
        // The account name serves as the login token with the Normal method; the same loginData is
        // reused for the player-data request.
        loginData.LoginToken = accountName;
        loginData.LoginMethod = LoginType.Normal;
        LogInRequest request = new LogInRequest(loginData);
        DorvimexPhotonClient.Instance.SendRequest(request);
        
    }

    private void OnLoginResponse(LogInResponse response)
    {
        DorvimexPhotonClient.Instance.unregisterCallback<LogInResponse>();
        if (response.Result.IsGeneralSuccsess())
        {
            DorvimexPhotonClient.Instance.registerCallback<GetAllPlayerDataResponse>(onGetAllPlayerDataResponse);
            GetAllPlayerDataRequest request = new GetAllPlayerDataRequest(loginData);
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
        {
            Dorvimex.Core.Libraries.DorvimexLogger.Log("Login Fail " + response.Result.ToString());
        }
    }

    void onGetAllPlayerDataResponse(GetAllPlayerDataResponse response)
    {
        DorvimexPhotonClient.Instance.unregisterCallback<GetAllPlayerDataResponse>();
        if (response.Result.IsGeneralSuccsess())
        {
            // Player data is stored before matchmaking, so Handle_StartMatchmakingEvent can later
            // read the local PlayerKey from it.
            ClientDataController.Instance.fromServerData.playerData = response.retData;
            DorvimexPhotonClient.Instance.registerCallback<StartMatchmakingResponse>(onStartMatchMakingResponse);
            DorvimexPhotonClient.Instance.registerCallback<StartMatchmakingEvent>(onStartMatchMakingEvent);
            // Unlike the others, this handler never unregisters itself, so it keeps receiving
            // every battle input event.
            DorvimexPhotonClient.Instance.registerCallback<BattlePlayerInputEvent>(OnRecieve_BattlePlayerInputEvent);
            DorvimexPhotonClient.Instance.registerCallback<PlayerPassEmojiEvent>(OnPlayerPassEmojiEvent);
            DorvimexPhotonClient.Instance.registerCallback<PlayerPassEmojiResponse>(OnPlayerPassEmojiResponse);
            // Matchmaking uses the first key of playerDeck; an empty deck dictionary makes
            // Enumerable.First throw.
            StartMatchmakingRequest request = new StartMatchmakingRequest(System.Linq.Enumerable.First(response.retData.playerDeck.Keys));
            DorvimexPhotonClient.Instance.SendRequest(request);
        }
        else
        {
            Dorvimex.Core.Libraries.DorvimexLogger.Log("Login Fail " + response.Result.ToString());
        }
    }

    void onStartMatchMakingResponse(StartMatchmakingResponse response)
    {
        DorvimexPhotonClient.Instance.unregisterCallback<StartMatchmakingResponse>();
        Dorvimex.Core.Libraries.DorvimexLogger.Log("StartMatchmakingResponse => " + response.Result);
    }

    void onStartMatchMakingEvent(StartMatchmakingEvent mmEvent)
    {
        // The event is only queued here; the battle setup runs later from Update.
        DorvimexPhotonClient.Instance.unregisterCallback<StartMatchmakingEvent>();
        lock (lockEvents)
        {
            eventQueue.Enqueue(mmEvent);
        }
    }

    void Handle_StartMatchmakingEvent(StartMatchmakingEvent mmEvent)
    {
        Dorvimex.Core.Libraries.DorvimexLogger.Log("onStartMatchMakingEvent => " 
            + mmEvent.resultCode + "/" + mmEvent.battleSetting);
        FenleLin.BattleSetting battleSetting = mmEvent.battleSetting;
        // The setting is prepared in client mode before it reaches the controller; SetData,
        // SetInputs with the local player's key, Init and StartGame then run in that order.
        battleSetting.initAsClient();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        battleController.Init();
        battleController.StartGame();
    }

    void OnRecieve_BattlePlayerInputEvent(BattlePlayerInputEvent playerEvent)
    {
        lock (lockEvents)
        {
            eventQueue.Enqueue(playerEvent);
        }
    }

    void Handle_BattlePlayerInputEvent(BattlePlayerInputEvent battleEvent)
    {
        // Events without an input action are logged and skipped.
        if(battleEvent.pia == null)
        {
            Dorvimex.Core.Libraries.DorvimexLogger.Log("BattlePlayerInputEvent PIA == null");
            return;
        }
        Dorvimex.Core.Libraries.DorvimexLogger.Log("on BattlePlayerInputEvent => " + battleEvent.pia.ToString());
        battleController.EnqueuePlayerInputAction(battleEvent.pia);
    }
    void OnPlayerPassEmojiEvent(PlayerPassEmojiEvent playerEvent)
    {
        DorvimexPhotonClient.Instance.unregisterCallback<PlayerPassEmojiEvent>();
        lock (lockEvents)
        {
            eventQueue.Enqueue(playerEvent);
        }
    }

    void OnPlayerPassEmojiResponse(PlayerPassEmojiResponse playerResponse)
    {
        DorvimexPhotonClient.Instance.unregisterCallback<PlayerPassEmojiResponse>();
    }
}
