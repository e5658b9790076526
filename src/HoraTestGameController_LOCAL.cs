/*
 * Starts a local battle with no server connection. It hooks logging, loads the tables and English
 * localization and waits one second. It then builds a fake battle setting in server mode, adds a
 * ClientLocalBattleController to the local battle prefab, copies the prefab's settings into it and
 * starts the game.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;

public class HoraTestGameController_LOCAL : MonoBehaviour {

    #region Singleton
    private static HoraTestGameController_LOCAL mInstance = null;

    public static HoraTestGameController_LOCAL Instance 
    {
        get
        {
            return mInstance;
        }
    }

    #endregion
    private Dorvimex.Game.Data.PlayerData playerData = new Dorvimex.Game.Data.PlayerData();

    public ClientBattleControllerBase battleController;
    public OverlapUIManager uiController;
    public WorldFlatUIManager worldUIController;
    /// <summary>
    /// Map name written into the fake battle setting before it is initialized.
    /// </summary>
    public string battleMapName = "1.0.0";

    private bool isExcelLoaded = false;
    private bool isLogin = false;

    public Queue<EventBase> eventQueue = new Queue<EventBase>();

    /// <summary>
    /// Input types handed unchanged to the battle controller before Init.
    /// </summary>
    public List<BattleInputType> inputTypes = new List<BattleInputType>();
    public object lockEvents;

    private void Awake()
    {
        mInstance = this;
    }

    void Start() {
        StartCoroutine(init());
    }

    public void LoadExcel() {
        if (!isExcelLoaded) {
            Dorvimex.Core.Libraries.DorvimexLogger.Log("Start load excel");
            Dorvimex.Game.Utilities.GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");
            Dorvimex.Game.Utilities.GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");
            isExcelLoaded = true;
            
            LocalizationConverter.Clear();
            string lang = "en";
            // Localization is loaded through the table loader rather than by reading bytes from an
            // asset bundle.
            Dorvimex.Game.Utilities.GameExcelManagerLoader.initialLocalization(lang);


            Dorvimex.Core.Libraries.DorvimexLogger.Log(Dorvimex.Game.GameOP.GOPResultCodeExtension.getDisplayString(Dorvimex.Game.Utilities.GameOPResultCode.Success));
            
        }
    }
    public System.Collections.IEnumerator init() {
        Dorvimex.Core.Libraries.DorvimexLogger.m_logger = Debug.Log;
        Dorvimex.Core.Libraries.DorvimexLogger.m_errorLogger = Debug.LogError;
        Dorvimex.Core.Libraries.DorvimexLogger.m_warnLogger = Debug.LogWarning;
        
        
        yield return ClientWebDataLoader.Instance.LoadFile(LoadExcel);
        
        yield return new WaitForSeconds(1f);

        FenleLin.BattleSetting fakeSetting = FenleLin.BattleSetting.GetFakeData();
        fakeSetting.MapName = battleMapName;
        // Server-side initialization is used here, whereas the matchmaking path in
        // HoraTestGameController calls initAsClient.
        fakeSetting.initAsServer();
        BattleControllerPrefabSetting prefabSetting = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Local);
        // The new controller goes onto the prefab's own GameObject and replaces whatever
        // battleController held before.
        battleController = prefabSetting.gameObject.AddComponent<ClientLocalBattleController>();
        prefabSetting.CopyToBattleController(battleController);
        // Inputs and setting are assigned before Init, and StartGame follows Init.
        battleController.inputTypes = inputTypes;
        battleController.battleSetting = fakeSetting;
        battleController.Init();
        battleController.StartGame();
    }
}
