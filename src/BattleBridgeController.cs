/*
 * Runs every battle the client shows (online matchmade, resumed, replayed, local, local-AI,
 * tutorial, demo and arena-map preview), and only one battle controller is alive at a time in
 * battleController. Network callbacks push matchmaking and player-input events into eventQueue
 * under lockEvents, and Update drains the queue on the main thread, starting coroutines or
 * forwarding input. Every start path first tears down the previous controller, then takes a prefab
 * from StaticDataGetter, adds a concrete controller component and copies the prefab's references
 * into it. It then calls initAsClient or initAsServer on the setting, followed by SetData,
 * SetInputs, Init and StartGame in that order. FinishBattle, FinishReplay and EndDemoBattle
 * destroy the controller and, for the first two, restore the UI saved by SaveComebackUIPanel.
 */
#define DORVIMEX_DEBUG_LOG
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon.Operations;
using FenleLin;
using Dorvimex.Game;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;

/// <summary>
/// Scene-level MonoBehaviour reached through the static Instance; the shared field battleController
/// is reassigned by every start method below.
/// </summary>
public class BattleBridgeController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance stays null until this component has awoken, and a second copy that
    /// wakes later replaces the first.
    /// </summary>
    private static BattleBridgeController mInstance = null;
    public static BattleBridgeController Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Current battle controller, or null when none is running; teardown paths destroy its
    /// GameObject and null this field.
    /// </summary>
    public ClientBattleControllerBase battleController;


    /// <summary>
    /// Lock object shared by the OnRecieve_ methods, the dequeues in Update and the resume replay,
    /// so queue changes and ResumeGameOperation do not interleave.
    /// </summary>
    public object lockEvents;

    /// <summary>
    /// Pending events waiting for Update; Enqueue and Dequeue happen under lockEvents.
    /// </summary>
    public Queue<EventBase> eventQueue = new Queue<EventBase>();

    /// <summary>
    /// Last replay passed to StartReplay; FinishReplay does not reset it.
    /// </summary>
    public CompleteBattleReplay CurrentReplay;

    private void Awake()
    {
        mInstance = this;
        // The lock object is created here, so the OnRecieve_ methods depend on Awake having run
        // first.
        lockEvents = new object();
    }

    // Update is called once per frame
    void Update()
    {
        // Handles at most one event per frame, always the one at the head of the queue.
        if (eventQueue.Count > 0)
        {
            EventBase eb = null;
            lock (lockEvents)
            {
                // Peek, not Dequeue, so an event that cannot be handled yet stays queued.
                eb = eventQueue.Peek();
            }
            if (eb != null)
            {
                // Matchmaking starts are taken at once, whatever the state of the current
                // controller, because Prepare1v1Battle tears that controller down itself.
                if (eb.GetType() == typeof(StartMatchmakingEvent))
                {
                    lock (lockEvents)
                    {
                        eb = eventQueue.Dequeue();
                    }
                    StartCoroutine(Prepare1v1Battle((StartMatchmakingEvent)eb));
                }
                else if (eb.GetType() == typeof(StartAIvsAIMatchmakingEvent))
                {
                    lock (lockEvents)
                    {
                        eb = eventQueue.Dequeue();
                    }
                    // The AI-vs-AI match is prepared the same way as a 1v1 match, but waits a
                    // fixed time instead of the configured one.
                    StartCoroutine(PrepareAIvAIBattle((StartAIvsAIMatchmakingEvent)eb));
                }
                else if (battleController != null && battleController.runtimeModel.modelState != EBattleModelState.None)
                {
                    lock (lockEvents)
                    {
                        eb = eventQueue.Dequeue();
                    }
                    // Once dequeued here, a BattlePlayerInputEvent is forwarded; an event whose
                    // type matches none of the checks is removed and not handled.
                    if (eb.GetType() == typeof(StartMatchmakingEvent))
                    {
                        StartCoroutine(Prepare1v1Battle((StartMatchmakingEvent)eb));
                    }
                    else if (eb.GetType() == typeof(BattlePlayerInputEvent))
                    {
                        Handle_BattlePlayerInputEvent((BattlePlayerInputEvent)eb);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends a non-replay battle and returns to the UI saved when it started; Callback_NextGame runs
    /// last, after music, connection and gold-finger handling.
    /// </summary>
    public void FinishBattle(System.Action Callback_NextGame = null)
    {
        if (battleController != null)
        {
            // The outline is cleared through the battle camera before the controller's GameObject
            // is destroyed, while the camera can still be reached.
            battleController.battleCamera.GetComponent<OutlineDrawing>().ClearOutline();
            Destroy(battleController.gameObject);
            battleController = null;
        }
        // Pending matchmaking or input events are discarded along with the battle.
        eventQueue.Clear();
        OverlapUIManager.Instance.ClosePopupDirectly<BattleResultPopup>();
        OverlapUIManager.Instance.LoadComebackUIPanel();
        OverlapUIManager.Instance.HideCutIn<NewCutInPanel>();
        FenleLin.AudioManager.Instance.PlayMainMusic();

        if (ConnectionController.Instance != null)
        {
            // Lets ConnectionController run its pending action once the battle UI is gone.
            ConnectionController.Instance.RunAction();
        }
        if (GameDefinitions.Instance.GOLD_FINGER_IS_ON)
        {
            OverlapUIManager.Instance.HideBar<FenleLin.GoldFinger>();
        }
        Callback_NextGame?.Invoke();
    }

    #region 1v1 Battle
    /// <summary>
    /// Enqueues only; the battle starts later when Update dequeues this event on the main thread.
    /// </summary>
    public void OnRecieve_StartMatchmakingEvent(StartMatchmakingEvent matchingEvent)
    {
        lock (lockEvents)
        {
            eventQueue.Enqueue(matchingEvent);
        }
    }

    /// <summary>
    /// Coroutine started from Update: it shows the match-found panel, clears the matching flag and
    /// ends any demo battle, then waits GET_INTO_BATTLE_WAIT_TIME seconds before building the
    /// battle.
    /// </summary>
    System.Collections.IEnumerator Prepare1v1Battle(StartMatchmakingEvent ev)
    {
        OverlapUIManager.Instance.GetPanel<MatchIsMakingPanel>(EUIPanelType.Panel).SuccessMatching(ev);
        ConnectionController.Instance.isMatching = false;
        EndDemoBattle(new GameOverDA(-1, false));
        yield return new WaitForSeconds(GameDefinitions.Instance.GET_INTO_BATTLE_WAIT_TIME);

        Start1v1Battle(ev);
    }

    /// <summary>
    /// Builds an online client battle from the server's BattleSetting, with Battle1v1Finish as the
    /// end callback.
    /// </summary>
    void Start1v1Battle(StartMatchmakingEvent ev)
    {
        DorvimexLogger.LogError("Start1v1Battle start");
        OverlapUIManager.Instance.DeleteUiPanel(typeof(MatchIsMakingPanel));
        OverlapUIManager.Instance.HideBlackPanel();
        OverlapUIManager.Instance.SaveComebackUIPanel(true);


        // The null check comes after the UI cleanup, so on a missing setting the matching panel is
        // already gone and no battle starts.
        if (ev == null || ev.battleSetting == null)
        {
            return;
        }

        if (battleController != null)
        {
            Destroy(battleController.gameObject);
            battleController = null;
        }
        BattleSetting battleSetting = ev.battleSetting;
        // Online prefab; its position and scale are reset before the controller component is added
        // and filled from the prefab by CopyToBattleController.
        BattleControllerPrefabSetting p = StaticDataGetter.GetBattleControllerPrefab(Dorvimex.Game.Utilities.EBattleConnectionType.Online);
        p.transform.localPosition = Vector3.zero;
        p.transform.localScale = Vector3.one;

        battleController = p.gameObject.AddComponent<ClientConnectBattleController>();
        p.CopyToBattleController(battleController);

        // Online, resumed, replayed and AI-vs-AI battles set up the data as client; local,
        // tutorial, demo and arena battles use initAsServer.
        battleSetting.initAsClient();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        // The second callback forwards mission progress reported by the battle to
        // ClientDataController.
        battleController.Init(Battle1v1Finish, (string playerKey, EMissionRuleType type, int amount, string target) => { ClientDataController.Instance.OnMissionProgress(playerKey, type, amount, target); });
        battleController.StartGame();
        DorvimexLogger.Log("Start1v1Battle start finish");
    }

    /// <summary>
    /// Input from the network is queued and only handled in Update once the controller's model
    /// state is past None.
    /// </summary>
    public void OnRecieve_BattlePlayerInputEvent(BattlePlayerInputEvent playerEvent)
    {
        lock (lockEvents)
        {
            eventQueue.Enqueue(playerEvent);
        }
    }

    /// <summary>
    /// Drops the event with a log line if there is no controller or the event carries no input
    /// action; otherwise it forwards the action to the controller's own queue.
    /// </summary>
    public void Handle_BattlePlayerInputEvent(BattlePlayerInputEvent battleEvent)
    {
        if (battleController == null)
        {
            DorvimexLogger.Log("BattleController is NULL");
            return;
        }

        if (battleEvent.pia == null)
        {
            DorvimexLogger.Log("BattlePlayerInputEvent PIA == null");
            return;
        }

        DorvimexLogger.Log("on BattlePlayerInputEvent => " + battleEvent.pia.ToString());

        battleController.EnqueuePlayerInputAction(battleEvent.pia);
    }
    #endregion

    #region Resume Battle
    /// <summary>
    /// Rebuilds an online battle after reconnecting, using a ClientReConnectBattleController, and
    /// replays the actions that already happened.
    /// </summary>
    public void Resume1v1Battle(Dorvimex.Game.Photon.Operations.ResumeGameResponse resumeResponse)
    {
        DorvimexLogger.LogError("Resume1v1Battle start");
        // Any demo battle is ended before the response is checked, so a null response leaves no
        // battle running.
        EndDemoBattle(new GameOverDA(-1, false));

        if (resumeResponse == null || resumeResponse.battleSetting == null)
        {
            return;
        }

        if (battleController != null)
        {
            battleController = null;
            Destroy(battleController.gameObject);
        }
        DorvimexLogger.LogError("Resume1v1Battle start phase1");
        BattleSetting battleSetting = resumeResponse.battleSetting;
        BattleControllerPrefabSetting bcps = StaticDataGetter.GetBattleControllerPrefab(Dorvimex.Game.Utilities.EBattleConnectionType.Online);
        bcps.transform.localPosition = Vector3.zero;
        bcps.transform.localScale = Vector3.one;
        // The reconnect controller type is required, as the lock block below casts to it.
        battleController = bcps.gameObject.AddComponent<ClientReConnectBattleController>();
        bcps.CopyToBattleController(battleController);

        battleSetting.initAsClient();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        battleController.Init(Battle1v1Finish, (string playerKey, EMissionRuleType type, int amount, string target) => { ClientDataController.Instance.OnMissionProgress(playerKey, type, amount, target); });
        battleController.StartGame();

        // Held under lockEvents so input arriving from the network cannot be queued while the past
        // actions (pastPIA) and the remaining turn time are applied.
        lock (lockEvents)
        {
            (battleController as ClientReConnectBattleController).ResumeGameOperation(resumeResponse.pastPIA, resumeResponse.turnRemainSeconds);
        }
        DorvimexLogger.Log("Resume1v1Battle start finish");
    }
    #endregion

    /// <summary>
    /// End callback for online, resumed and local battles: saves the finished battle as a replay
    /// file, then absorbs all mission progress.
    /// </summary>
    void Battle1v1Finish(GameOverDA gameOverDA)
    {
        Client_BattleReplayManager.Instance.SaveOneFile(battleController);

        ClientDataController.Instance.fromServerData.playerData.missionController.AbsorbAllMissionProgress();
    }

    // Replay
    public void StartReplay(CompleteBattleReplay grp, bool saveCombackUI = true)
    {
        DorvimexLogger.LogError("StartReplay start");
        // Stored before the controller is built so other code can read the replay being played.
        CurrentReplay = grp;
        // Pass false when the comeback UI is already saved, for example when restarting a replay
        // from inside the replay screen.
        if (saveCombackUI)
        {
            OverlapUIManager.Instance.SaveComebackUIPanel(true);
        }
        EndDemoBattle(new FenleLin.GameOverDA(-1, false));
        if (battleController != null)
        {
            battleController = null;
            Destroy(battleController.gameObject);
        }

        BattleControllerPrefabSetting bcps = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Online);
        bcps.transform.localPosition = Vector3.zero;
        bcps.transform.localScale = Vector3.one;
        battleController = bcps.gameObject.AddComponent<ClientReplayBattleController>();
        bcps.CopyToBattleController(battleController);

        BattleSetting battleSetting = grp.getFullBattleSetting();
        battleSetting.initAsClient();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        // No end callback; FinishReplay handles leaving the replay.
        battleController.Init(null);
        battleController.StartGame();
        DorvimexLogger.Log("StartReplay finish");


        // The recorded actions are loaded into replayPIAQueue after StartGame, and
        // DequeueReplayPIAToReal then starts feeding them to the controller.
        List<PlayerInputActionBase> pialist = grp.GetPIAList();
        DorvimexLogger.Log(pialist.Count);
        (battleController as ClientReplayBattleController).replayPIAQueue = new Queue<PlayerInputActionBase>(pialist);
        (battleController as ClientReplayBattleController).DequeueReplayPIAToReal();
    }

    /// <summary>
    /// Leaves a replay: destroys the controller, closes the replay popup and input panel, and
    /// restores the saved UI; it does not touch eventQueue or music.
    /// </summary>
    public void FinishReplay()
    {
        if (battleController != null)
        {
            Destroy(battleController.gameObject);
            battleController = null;
        }

        OverlapUIManager.Instance.ClosePopup<ReplayGameoverPopup>();
        OverlapUIManager.Instance.HidePanel<ReplayInputPanel>();
        OverlapUIManager.Instance.LoadComebackUIPanel();
    }

    // Local
    public void Start1v1Battle_Local(int deckKey)
    {
        // Builds an offline battle in which both slots use controls on this device, with the
        // player's data placed in a randomly picked slot.
        DorvimexLogger.LogError("Start1v1Battle_local start");
        EndDemoBattle(new FenleLin.GameOverDA(-1, false));

        // pIndex is used as an index into playerInfoList and, when nonzero, triggers swapping
        // inputTypes[0] and inputTypes[1].
        int pIndex = RandomGenerator.nextInt(0, 2);
        OverlapUIManager.Instance.SaveComebackUIPanel(true);

        if (battleController != null)
        {
            Destroy(battleController.gameObject);
            battleController = null;
        }
        PlayerData pd = ClientDataController.Instance.fromServerData.playerData;

        // Fake setting based on the player's ELO; only the pIndex slot is overwritten below, and
        // the other slot keeps the fake data.
        BattleSetting battleSetting = BattleSetting.GetFakeData(pd.playerDBEntity.ELO);

        battleSetting.playerInfoList[pIndex].playerAccountId = pd.playerDBEntity.PlayerKey;
        battleSetting.playerInfoList[pIndex].playerAccountName = pd.playerDBEntity.AccountName;
        // deckKey must be a key present in the player's deck collection.
        battleSetting.playerInfoList[pIndex].playerDeck = pd.playerDeck[deckKey];
        battleSetting.gameMode = EGameMode.Local;
        // Copies each owned card's key and level; Add throws if a key repeats.
        var cardlevels = new Dictionary<int, int>();
        foreach (KeyValuePair<int, CardDBEntity> kv in pd.playerCard)
        {
            cardlevels.Add(kv.Key, kv.Value.CardLevel);
        }
        battleSetting.playerInfoList[pIndex].playerCardsLevelTable = cardlevels;
        battleSetting.playerInfoList[pIndex].elo = pd.playerDBEntity.ELO;
        battleSetting.playerInfoList[pIndex].playerAccountLevel = pd.playerDBEntity.AccountLevel;

        BattleControllerPrefabSetting bcps = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Online);
        bcps.transform.localPosition = Vector3.zero;
        bcps.transform.localScale = Vector3.one;
        battleController = bcps.gameObject.AddComponent<ClientLocalBattleController>();
        bcps.CopyToBattleController(battleController);

        battleSetting.initAsServer();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);

        // The swap follows SetInputs, so it acts on the entries SetInputs left, and comes before
        // Init, so the controller starts with the swapped order.
        if (pIndex != 0)
        {
            BattleInputType mine = battleController.inputTypes[0];
            battleController.inputTypes[0] = battleController.inputTypes[1];
            battleController.inputTypes[1] = mine;
        }
        battleController.Init(Battle1v1Finish);
        battleController.StartGame();

        // The gold-finger bar is shown only when GOLD_FINGER_IS_ON is set; FinishBattle hides it
        // under the same flag.
        if (GameDefinitions.Instance.GOLD_FINGER_IS_ON)
        {
            DorvimexLogger.Log("Start1v1Battle_local create goldFinger");
            GoldFinger g = OverlapUIManager.Instance.GetPanel<GoldFinger>(EUIPanelType.Bar);
            g.Show();
        }

        DorvimexLogger.Log("Start1v1Battle_local start finish");
    }

    /// <summary>
    /// Picks the tutorial controller from the player's tutorialType and, for type 2, from the
    /// FirstBattle and SecondBattle player flags.
    /// </summary>
    public void StartTutorialFakeBattle(int deckKey)
    {
        int tutorialType = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.tutorialType;
        BattleControllerPrefabSetting bcps = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Online);
        bcps.transform.localPosition = Vector3.zero;
        bcps.transform.localScale = Vector3.one;
        EndDemoBattle(new FenleLin.GameOverDA(-1, false));
        if (battleController != null)
        {
            Destroy(battleController.gameObject);
            battleController = null;
        }
        if (tutorialType == 0)
        {
            battleController = bcps.gameObject.AddComponent<ClientTutorialFakeBattleController_Hora>();
        }
        else if (tutorialType == 1)
        {
            battleController = bcps.gameObject.AddComponent<ClientTutorialFakeBattleController_Mei>();
        }
        else if (tutorialType == 2)
        {
            // Type 2: the first scripted battle runs until the FirstBattle flag exists, then the
            // second runs until SecondBattle exists.
            if (!ClientDataController.Instance.fromServerData.playerData.playerFlag.ContainsKey("FirstBattle"))
            {
                battleController = bcps.gameObject.AddComponent<ClientTutorialFakeBattleController_NewMei_Battle_1>();
            }
            else if (ClientDataController.Instance.fromServerData.playerData.playerFlag.ContainsKey("FirstBattle") && !ClientDataController.Instance.fromServerData.playerData.playerFlag.ContainsKey("SecondBattle"))
            {
                
                battleController = bcps.gameObject.AddComponent<ClientTutorialFakeBattleController_NewMei_Battle_2>();
            }
            else
            {
                // Once both flags exist, a tutorial AI battle starts with the first deck in
                // playerDeck; First throws if the player has no deck.
                DeckDBEntity d = ClientDataController.Instance.fromServerData.playerData.playerDeck.First().Value;
                Start1v1Battle_TutorialAI(d.Key, "Pe00004", false);
                return;
            }
        }

        // Saved only on the scripted paths; the AI path above saves the UI itself.
        OverlapUIManager.Instance.SaveComebackUIPanel(true);

        bcps.CopyToBattleController(battleController);

        // If the controller is a ClientTutorialFakeBattleController, its SetFakePlayerBaseInfo
        // supplies the setting; otherwise this empty new BattleSetting is used.
        BattleSetting battleSetting = new BattleSetting();
        if (battleController is ClientTutorialFakeBattleController)
        {
            battleSetting = (battleController as ClientTutorialFakeBattleController).SetFakePlayerBaseInfo(deckKey);
        }

        battleSetting.initAsServer();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        // FinishTutorialFight has an empty body, so the battle ending triggers nothing here.
        battleController.Init(FinishTutorialFight);
        battleController.StartGame();

        // Set after StartGame on the input panel returned by GetPanel, telling it this is a
        // tutorial battle.
        OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel).isTutorial = true;
    }

    /// <summary>
    /// Offline battle against the AI: personailyID and ignoreExcelLv are passed to GetFakeAIData
    /// together with the player's ArenaLV and slot.
    /// </summary>
    public void Start1v1Battle_LocalAI(int deckKey, string personailyID, bool ignoreExcelLv)
    {
        DorvimexLogger.LogError("Start1v1Battle_localAI start");
        EndDemoBattle(new FenleLin.GameOverDA(-1, false));

        int pIndex = RandomGenerator.nextInt(0, 2);
        OverlapUIManager.Instance.SaveComebackUIPanel(true);

        if (battleController != null)
        {
            Destroy(battleController.gameObject);
            battleController = null;
        }
        PlayerData pd = ClientDataController.Instance.fromServerData.playerData;

        // Returns both the battle setting and the AI's data, with pIndex passed so the fake data
        // matches the player's slot.
        BattleSettingAndAI battleSettingAndAI = BattleSetting.GetFakeAIData(pd.playerDBEntity.ArenaLV, personailyID, pIndex, ignoreExcelLv);

        BattleSetting battleSetting = battleSettingAndAI.battleSetting;
        AIPlayerData aIPlayerData = battleSettingAndAI.aIPlayerData;
        battleSetting.playerInfoList[pIndex].playerAccountId = pd.playerDBEntity.PlayerKey;
        battleSetting.playerInfoList[pIndex].playerAccountName = pd.playerDBEntity.AccountName;
        battleSetting.playerInfoList[pIndex].playerDeck = pd.playerDeck[deckKey];
        battleSetting.gameMode = EGameMode.Local;
        var cardlevels = new Dictionary<int, int>();
        foreach (KeyValuePair<int, CardDBEntity> kv in pd.playerCard)
        {
            cardlevels.Add(kv.Key, kv.Value.CardLevel);
        }
        battleSetting.playerInfoList[pIndex].playerCardsLevelTable = cardlevels;
        battleSetting.playerInfoList[pIndex].elo = pd.playerDBEntity.ELO;
        battleSetting.playerInfoList[pIndex].playerAccountLevel = pd.playerDBEntity.AccountLevel;

        BattleControllerPrefabSetting bcps = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Online);
        bcps.transform.localPosition = Vector3.zero;
        bcps.transform.localScale = Vector3.one;
        battleController = bcps.gameObject.AddComponent<ClientLocalAIBattleController>();
        bcps.CopyToBattleController(battleController);

        battleSetting.initAsServer();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);

        if (pIndex != 0)
        {
            BattleInputType mine = battleController.inputTypes[0];
            battleController.inputTypes[0] = battleController.inputTypes[1];
            battleController.inputTypes[1] = mine;
        }
        // The AI decision maker gets its data before Init and StartGame, so it is ready when the
        // battle begins.
        AIDecisionMaker.Instance.Init(aIPlayerData);
        // No end callback is passed, so Battle1v1Finish does not run here: no replay is saved and
        // mission progress is not absorbed.
        battleController.Init();
        battleController.StartGame();
        DorvimexLogger.Log("Start1v1Battle_localAI start finish");
    }

    /// <summary>
    /// Same setup as Start1v1Battle_LocalAI, but with fixed life values and a tutorial AI
    /// controller.
    /// </summary>
    public void Start1v1Battle_TutorialAI(int deckKey, string personailyID, bool ignoreExcelLv)
    {
        DorvimexLogger.LogError("Start1v1Battle_localAI start");
        EndDemoBattle(new FenleLin.GameOverDA(-1, false));

        int pIndex = RandomGenerator.nextInt(0, 2);
        OverlapUIManager.Instance.SaveComebackUIPanel(true);

        if (battleController != null)
        {
            Destroy(battleController.gameObject);
            battleController = null;
        }
        PlayerData pd = ClientDataController.Instance.fromServerData.playerData;

        BattleSettingAndAI battleSettingAndAI = BattleSetting.GetFakeAIData(pd.playerDBEntity.ArenaLV, personailyID, pIndex, ignoreExcelLv);

        BattleSetting battleSetting = battleSettingAndAI.battleSetting;
        AIPlayerData aIPlayerData = battleSettingAndAI.aIPlayerData;
        battleSetting.playerInfoList[pIndex].playerAccountId = pd.playerDBEntity.PlayerKey;
        battleSetting.playerInfoList[pIndex].playerAccountName = pd.playerDBEntity.AccountName;
        battleSetting.playerInfoList[pIndex].playerDeck = pd.playerDeck[deckKey];
        battleSetting.gameMode = EGameMode.Local;

        // Every slot gets forceMaxLife 7250, then the player's slot is raised to 14500, so the
        // player starts with twice the opponent's maximum life.
        foreach (var bpi in battleSetting.playerInfoList)
        {
            bpi.forceMaxLife = 7250;
        }
        battleSetting.playerInfoList[pIndex].forceMaxLife = 14500;

        var cardlevels = new Dictionary<int, int>();
        foreach (KeyValuePair<int, CardDBEntity> kv in pd.playerCard)
        {
            cardlevels.Add(kv.Key, kv.Value.CardLevel);
        }
        battleSetting.playerInfoList[pIndex].playerCardsLevelTable = cardlevels;
        battleSetting.playerInfoList[pIndex].elo = pd.playerDBEntity.ELO;
        battleSetting.playerInfoList[pIndex].playerAccountLevel = pd.playerDBEntity.AccountLevel;

        BattleControllerPrefabSetting bcps = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Online);
        bcps.transform.localPosition = Vector3.zero;
        bcps.transform.localScale = Vector3.one;
        battleController = bcps.gameObject.AddComponent<ClientTutorialFakeBattleController_NewMei_Battle_AI>();
        (battleController as ClientTutorialFakeBattleController_NewMei_Battle_AI).SetFakePlayerBaseInfo(0);
        bcps.CopyToBattleController(battleController);

        battleSetting.initAsServer();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);

        if (pIndex != 0)
        {
            BattleInputType mine = battleController.inputTypes[0];
            battleController.inputTypes[0] = battleController.inputTypes[1];
            battleController.inputTypes[1] = mine;
        }
        AIDecisionMaker.Instance.Init(aIPlayerData);
        // Started with a null end callback.
        battleController.Init(null);
        battleController.StartGame();
        DorvimexLogger.Log("Start1v1Battle_localAI start finish");
    }

    /// <summary>
    /// Starts the attract-mode demo battle; if a ClientDemoBattleController is already running, it
    /// returns without changes.
    /// </summary>
    public void StartDemoBattle()
    {
        if (battleController != null)
        {
            // Exact type match: a controller of any other type, even a derived one, is destroyed
            // and replaced.
            if (battleController.GetType() == typeof(ClientDemoBattleController))
            {
                return;
            }
            Destroy(battleController.gameObject);
            battleController = null;
        }

        PlayerData pd = ClientDataController.Instance.fromServerData.playerData;

        BattleSetting battleSetting = BattleSetting.GetFakeData_Demo(pd.playerDBEntity.ELO);

        // Demo prefab, not the Online prefab used by real battles.
        BattleControllerPrefabSetting bcps = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Demo);
        bcps.transform.localPosition = Vector3.zero;
        bcps.transform.localScale = Vector3.one;
        battleController = bcps.gameObject.AddComponent<ClientDemoBattleController>();
        bcps.CopyToBattleController(battleController);

        battleSetting.initAsServer();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        // RestartDemoBattle as the end callback makes the demo loop: each finished demo is torn
        // down and a new one started.
        battleController.Init(RestartDemoBattle);
        battleController.StartGame();
        DorvimexLogger.Log("StartDemoBattle start finish");
    }

    /// <summary>
    /// Teardown used before every battle start: stops CoroutineRunner's coroutines, tells
    /// DisplayerHandler the game finished and destroys any controller. The argument is not read
    /// here.
    /// </summary>
    public void EndDemoBattle(FenleLin.GameOverDA da)
    {
        // Only CoroutineRunner's coroutines are stopped; coroutines started on this component,
        // such as the Prepare coroutines, are not affected.
        CoroutineRunner.Instance.StopAllCoroutines();
        DisplayerHandler.Instance.OnGameFinish();
        if (battleController != null)
        {
            Destroy(battleController.gameObject);
            battleController = null;
        }
    }

    void RestartDemoBattle(FenleLin.GameOverDA da)
    {
        EndDemoBattle(da);
        // StartDemoBattle passes its early return because EndDemoBattle just set battleController
        // to null.
        StartDemoBattle();
    }

    /// <summary>
    /// First half of the arena-map preview: prepares an ArenaInfoBattleController whose map camera
    /// renders into arenaMap, but does not start it; CreateArenaMapInfoPartAfterMoving must follow
    /// to call StartGame.
    /// </summary>
    public void CreateArenaMapInfoPartBeforeMoving(RenderTexture arenaMap, int ELO)
    {
        DorvimexLogger.LogError("StartCreateArenaMapInfo start");
        BattleSetting battleSetting = BattleSetting.GetFakeData_Demo(ELO);
        BattleControllerPrefabSetting bcps;
        // An existing ArenaInfoBattleController is kept along with its prefab object; any other
        // controller is destroyed and a fresh Demo prefab is taken.
        if (battleController != null)
        {
            if (battleController.GetType() != typeof(ArenaInfoBattleController))
            {
                Destroy(battleController.gameObject);
                battleController = null;
                bcps = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Demo);
                bcps.transform.localPosition = Vector3.zero;
                bcps.transform.localScale = Vector3.one;
            }
            else
            {
                bcps = battleController.GetComponent<BattleControllerPrefabSetting>();
            }
        }
        else
        {
            bcps = StaticDataGetter.GetBattleControllerPrefab(EBattleConnectionType.Demo);
            bcps.transform.localPosition = Vector3.zero;
            bcps.transform.localScale = Vector3.one;
        }
        // Reuses the component if the prefab object already has one, so repeated calls do not add
        // a second ArenaInfoBattleController.
        if (bcps.gameObject.GetComponent<ArenaInfoBattleController>() == null)
        {
            battleController = bcps.gameObject.AddComponent<ArenaInfoBattleController>();
        }
        else
        {
            battleController = bcps.gameObject.GetComponent<ArenaInfoBattleController>();
        }

        bcps.CopyToBattleController(battleController);

        battleSetting.initAsServer();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        // Uses the same restart callback as the demo battle.
        battleController.Init(RestartDemoBattle);
        // Points the map slot camera at the caller's RenderTexture, so the map is drawn there
        // rather than on screen.
        battleController.transCamera.GetComponentInChildren<MapSlotCamera>().MapSlotCam.targetTexture = arenaMap;
    }
    /// <summary>
    /// Relies on CreateArenaMapInfoPartBeforeMoving having set battleController; calling it first
    /// would find null or another controller.
    /// </summary>
    public void CreateArenaMapInfoPartAfterMoving()
    {
        battleController.StartGame();
        DorvimexLogger.Log("StartCreateArenaMapInfo  finish");
    }

    /// <summary>
    /// Clears the arena preview's contents, destroying the children of transMapSlots and
    /// transSundry, but keeps the controller so the next PartBeforeMoving call can reuse it.
    /// </summary>
    public void ClearArenaMapInfo(FenleLin.GameOverDA da)
    {
        CoroutineRunner.Instance.StopAllCoroutines();
        DisplayerHandler.Instance.OnGameFinish();
        if (battleController != null)
        {
            foreach(Transform t in battleController.transMapSlots)
            {
                Destroy(t.gameObject);
            }
            foreach(Transform t in battleController.transSundry)
            {
                Destroy(t.gameObject);
            }
        }
    }

    /// <summary>
    /// Clears and prepares the preview again; StartGame still needs
    /// CreateArenaMapInfoPartAfterMoving.
    /// </summary>
    void RestartArenaMapInfo(FenleLin.GameOverDA da, RenderTexture arenaMap, int ELO)
    {
        ClearArenaMapInfo(da);
        CreateArenaMapInfoPartBeforeMoving(arenaMap, ELO);
    }

    /// <summary>
    /// Tutorial end callback; it does nothing.
    /// </summary>
    void FinishTutorialFight(FenleLin.GameOverDA da)
    {
    }

    #region AIvsAI Battle

    /// <summary>
    /// Queued like a 1v1 start and picked up by Update, which starts PrepareAIvAIBattle.
    /// </summary>
    public void OnRecieve_StartAIvsAIMatchmakingEvent(StartAIvsAIMatchmakingEvent matchingEvent)
    {
        lock (lockEvents)
        {
            eventQueue.Enqueue(matchingEvent);
        }
    }

    /// <summary>
    /// Unlike Prepare1v1Battle, it does not end a running demo battle and waits a fixed 7 seconds
    /// rather than GET_INTO_BATTLE_WAIT_TIME.
    /// </summary>
    System.Collections.IEnumerator PrepareAIvAIBattle(StartAIvsAIMatchmakingEvent ev)
    {
        OverlapUIManager.Instance.GetPanel<MatchIsMakingPanel>(EUIPanelType.Panel).SuccessMatching(ev);
        ConnectionController.Instance.isMatching = false;
        yield return new WaitForSeconds(7f);


        StartAIvsAIBattle(ev);
    }

    /// <summary>
    /// Builds the same online client controller as Start1v1Battle, but Init gets no callbacks, so
    /// no replay is saved and no mission progress is reported.
    /// </summary>
    void StartAIvsAIBattle(StartAIvsAIMatchmakingEvent ev)
    {
        DorvimexLogger.LogError("StartAIvsAIBattle start");
        OverlapUIManager.Instance.DeleteUiPanel(typeof(MatchIsMakingPanel));
        OverlapUIManager.Instance.HideBlackPanel();
        OverlapUIManager.Instance.SaveComebackUIPanel(true);

        // As in Start1v1Battle, the matching UI is already removed when a null setting returns
        // early.
        if (ev == null || ev.battleSetting == null)
        {
            return;
        }

        if (battleController != null)
        {
            Destroy(battleController.gameObject);
            battleController = null;
        }
        BattleSetting battleSetting = ev.battleSetting;
        BattleControllerPrefabSetting bcps = StaticDataGetter.GetBattleControllerPrefab(Dorvimex.Game.Utilities.EBattleConnectionType.Online);
        bcps.transform.localPosition = Vector3.zero;
        bcps.transform.localScale = Vector3.one;

        battleController = bcps.gameObject.AddComponent<ClientConnectBattleController>();
        bcps.CopyToBattleController(battleController);

        battleSetting.initAsClient();
        battleController.SetData(battleSetting);
        battleController.SetInputs(ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        battleController.Init();
        battleController.StartGame();
        DorvimexLogger.Log("StartAIvsAIBattle start finish");
    }
    #endregion
}
