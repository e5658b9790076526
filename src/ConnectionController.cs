/*
 * Sends player requests to the game server and moves server responses and events onto Unity's main
 * thread, as a MonoBehaviour singleton. Each Send method builds a request-and-response handler
 * object and calls its Send. Network callbacks registered through RegisterHandler and
 * RegisterEventHandler queue (code, payload) tuples under static locks, and Update takes them out
 * and passes each to the handler mapped to its code. Event handlers register themselves in the
 * TemplateEventHandler constructor, and RegisterEvent creates one of each by reflection, so it
 * needs Awake to have set Instance and the Photon client to exist. The class also holds input
 * actions in a heap until RunAction finds it empty, and resets client state when returning to
 * login.
 */
#define DORVIMEX_DEBUG_LOG

using System.Collections;
using System.Collections.Generic;

using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;

using FenleLin;
using Dorvimex.SevenSouls.Utilities.Localization;

public class ConnectionController : MonoBehaviour
{
	#region Global Controller

	/// <summary>
	/// Set in Awake. TemplateEventHandler reads it in its constructor, so any handler built before
	/// Awake runs gets null here.
	/// </summary>
	public static ConnectionController Instance = null;
	/// <summary>
	/// Cleared by BackToLogin. This class never sets it to true.
	/// </summary>
	public bool isLogin;

	//Battle setting
	private BattleSetting battleSetting;

	//Matchmaking
	public bool isMatching;

	#endregion

	#region Callback & Dispatch

	/// <summary>
	/// Region directives are not declarations, so this attribute applies to OpToResponseHandler,
	/// the first field after it.
	/// </summary>
	[HideInInspector]
	#region Private Field
	private Dictionary<PhotonOperationCode, BaseResponseHandler> OpToResponseHandler = null;
	/// <summary>
	/// Keyed by event code. RegisterEventHandler assigns through the indexer, so registering the
	/// same code again replaces the earlier handler instead of throwing.
	/// </summary>
	private Dictionary<PhotonEventCode, BaseEventHandler> OpToEventHandler = null;

	/// <summary>
	/// Network callbacks fill these queues and Update empties them, so response and event handlers
	/// always run on Unity's main thread.
	/// </summary>
	private Queue<Tuple<PhotonOperationCode, ResponseBase>> MainThreadResponseQueue = null;
	private Queue<Tuple<PhotonEventCode, EventBase>> MainThreadEventQueue = null;

	/// <summary>
	/// Static lock objects guarding the two queues above, one for responses and one for events.
	/// </summary>
	public static object ResponseLock = new object();
	public static object EventLock = new object();

	#endregion
	#endregion

	#region Input Action Command Queue
	/// <summary>
	/// Holds input actions, as (int, Action) pairs, while commandCanRunImmediately is false. The
	/// heap decides which entry ExtractDominating returns first.
	/// </summary>
	private CustomMinHeap BufferedCommand = null;
	/// <summary>
	/// Kept out of Unity serialization, so the flag always starts as false and input is buffered
	/// until RunAction finds the heap empty.
	/// </summary>
	[System.NonSerialized]
	public bool commandCanRunImmediately = false;
	#endregion

	#region Unity LifeCycle

	/// <summary>
	/// Creates every collection that the callbacks, FetchOPFromQ and the command queue use, so none
	/// of them may run before this.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		OpToResponseHandler = new Dictionary<PhotonOperationCode, BaseResponseHandler>();
		OpToEventHandler = new Dictionary<PhotonEventCode, BaseEventHandler>();

		MainThreadResponseQueue = new Queue<Tuple<PhotonOperationCode, ResponseBase>>();
		MainThreadEventQueue = new Queue<Tuple<PhotonEventCode, EventBase>>();

		BufferedCommand = new CustomMinHeap();

		isMatching = false;
	}

	// Use this for initialization
	void Start()
	{
		FireBaseManager.Instance.Init();
	}

	// Update is called once per frame
	// run on main thead
	void Update()
	{
		// Runs once per frame on the main thread and handles at most one queued response and one
		// queued event.
		FetchOPFromQ();
	}

	#endregion

	#region Interact With Server

	#region Send Request

	/// <summary>
	/// Sends the logout request.
	/// </summary>
	public void SendLogoutRequest()
	{
		// Like every Send method here, this builds a handler with the request arguments and a
		// trailing null and calls Send. Nothing is returned, and any reply arrives later through
		// the response queue.
		LogoutRequestAndResponseHandler logoutRequest = new LogoutRequestAndResponseHandler(null);
		logoutRequest.Send();
	}
	public void SendOpenChestRequest(int chestID)
	{
		OpenChestRequestAndResponseHandler openChestRequest = new OpenChestRequestAndResponseHandler(chestID, null);
		openChestRequest.Send();
	}
	public void SendOpenChestByDiamondRequest(int chestID)
	{
		OpenChestByDiamondRequestAndResponseHandler openChestByDiamondRequest = new OpenChestByDiamondRequestAndResponseHandler(chestID, null);
		openChestByDiamondRequest.Send();
	}
	public void SendModifyDeckRequest(DeckDBEntity deck)
	{
		ModifyDeckRequestAndResponseHandler modifyDeckRequest = new ModifyDeckRequestAndResponseHandler(deck, null);
		modifyDeckRequest.Send();
	}
	public void SendLevelUpCardRequest(int cardID, CardSortingType sortMethod, int page)
	{
		LevelUpCardRequestAndResponseHandler levelUpCardRequest = new LevelUpCardRequestAndResponseHandler(cardID, sortMethod, page, null);
		levelUpCardRequest.Send();
	}
	public void SendCancelNewCardFlagRequest(List<int> cardIDList)
	{
		CancelNewCardFlagRequestAndResponseHandler cancelNewFlagRequest = new CancelNewCardFlagRequestAndResponseHandler(cardIDList, null);
		cancelNewFlagRequest.Send();
	}
	public void SendCancelNewMissionFlagRequest(List<int> missionIDList)
	{
		CancelNewMissionFlagRequestAndResponseHandler missionIDListRequest = new CancelNewMissionFlagRequestAndResponseHandler(missionIDList, null);
		missionIDListRequest.Send();
	}
	public void SendCountDownRequest(int chestID)
    {
		ChestStartCountDownRequestAndResponseHandler chestCountDownAlertRequest = new ChestStartCountDownRequestAndResponseHandler(chestID, null);
		chestCountDownAlertRequest.Send();
	}

	/// <summary>
	/// Sends the start match request.
	/// </summary>
	public void SendStartMatchRequest(int deckKey = 0)
	{
		// A deckKey of 0 is passed when the caller gives no deck.
		StartMatchmakingRequestAndResponseHandler startMatchRequest = new StartMatchmakingRequestAndResponseHandler(deckKey, null);
		startMatchRequest.Send();
	}

	/// <summary>
	/// Sends the cancel match request.
	/// </summary>
	public void SendCancelMatchRequest()
	{
		CancelMatchmakingRequestAndResponseHandler cancelMatchRequest = new CancelMatchmakingRequestAndResponseHandler(null);
		cancelMatchRequest.Send();
	}

	/// <summary>
	/// Sends the login request.
	/// </summary>
	/// <param name="inpName">Inp name.</param>
	/// <param name="inpPassword">Inp password.</param>
	public void SendLoginRequest(string inpName, string inpPassword, LoginType loginType, bool isPasswordHashed = false)
	{
		// Runs as a coroutine because login must wait across frames until the Photon client
		// instance exists.
		StartCoroutine(WaitAndConnect(inpName, inpPassword, loginType, isPasswordHashed));
	}

	IEnumerator WaitAndConnect(string inpName, string inpPassword, LoginType loginType, bool isPasswordHashed)
	{
         // Sets up the overlay UI before anything else uses it.
         OverlapUIManager.Instance.Init(true);

        // Starts the connection first, so the client singleton polled below can appear while the
        // loading panel is being shown.
        ConnectToPhoton();

		// The loading panel is shown only for the older login UI.
		if (!GameDefinitions.Instance.UI_NEW_LOGIN_DALTAVIA_VERSION)
		{
            OverlapUIManager.Instance.ShowPanel<LoadingPanel>();
        }
        
        // Checks once per frame until ConnectToPhoton has produced the client instance. Without
        // this wait, the login handler would send with no client.
        while (DorvimexPhotonClient.Instance == null)
        {
            yield return new WaitForEndOfFrame();
        }

		// Waits for the version check to finish, so the login request is sent only after it.
		yield return ClientWebDataLoader.Instance.CheckVersion();

        // The login is sent only here, after the client exists and the version check has finished.
        LoginRequestAndResponseHandler handler = new LoginRequestAndResponseHandler(inpName, inpPassword, loginType, null, isPasswordHashed);
		handler.Send();
    }

    public void SendAddFriendRequest(string playerToAdd)
	{
		SendAddFriendRequestAndResponseHandler sendAddFriendRequest = new SendAddFriendRequestAndResponseHandler(playerToAdd, null);
		sendAddFriendRequest.Send();
	}
	public void SendReplyFriendRequest(string playerToReply, bool accept)
	{
		ReplyFriendInviteRequestAndResponseHandler replyFriendInviteRequest = new ReplyFriendInviteRequestAndResponseHandler(playerToReply, accept, null);
		replyFriendInviteRequest.Send();
	}
	public void SendDeleteFriendRequest(string playerToDelete)
	{
		DeleteFriendRequestAndResponseHandler deleteFriendRequest = new DeleteFriendRequestAndResponseHandler(playerToDelete, null);
		deleteFriendRequest.Send();
	}

	public void SendResumeGameRequst(int RoomID)
	{
		ResumeGameRequestAndResponseHandler resumeGameRequest = new ResumeGameRequestAndResponseHandler(RoomID, null);
		resumeGameRequest.Send();
	}

	public void SendCreateUnionRequest(string unionName)
	{
		CreateUnionRequestAndResponseHandler createUnionRequest = new CreateUnionRequestAndResponseHandler(unionName, null);
		createUnionRequest.Send();
	}

	public void SendDetermineUnionMemberRequest(string playerName, bool accect)
	{
		DeterminePendingUnionMemberRequestAndResponseHandler determinePendingUnion = new DeterminePendingUnionMemberRequestAndResponseHandler(playerName, accect, null);
		determinePendingUnion.Send();
	}

	public void SendJoinUnionRequest(string unionName)
	{
		SendJoinUnionRequestAndResponseHandler sendJoinUnionRequest = new SendJoinUnionRequestAndResponseHandler(unionName, null);
		sendJoinUnionRequest.Send();
	}

	public void SendDeleteDeckRequest(int deckKey)
	{
		DeleteDeckRequestAndResponseHandler deleteDeckRequest = new DeleteDeckRequestAndResponseHandler(deckKey, null);
		deleteDeckRequest.Send();
	}

	public void SendChangePlayerNameRequest(string nameToChange)
	{
		ChangePlayerNameRequestAndResponseHandler changePlayerNameRequest = new ChangePlayerNameRequestAndResponseHandler(nameToChange, null);
		changePlayerNameRequest.Send();
	}

	public void SendChangePlayerPortraitRequest(int portraitToChange)
	{
		ChangePlayerPortraitRequestAndResponseHandler changePlayerPortraitRequest = new ChangePlayerPortraitRequestAndResponseHandler(portraitToChange, null);
		changePlayerPortraitRequest.Send();
	}

	public void SendChangePlayerSelfIntroductionRequest(string selfIntroductionToChange)
	{
		ChangePlayerSelfIntroductionRequestAndResponseHandler changePlayerSelfIntroductionRequest = new ChangePlayerSelfIntroductionRequestAndResponseHandler(selfIntroductionToChange, null);
		changePlayerSelfIntroductionRequest.Send();
	}

    public void SendPlayerPassEmojiRequest(string emoji_index)
    {
		PlayerPassEmojiRequestAndResponseHandler playerPassEmojiRequest = new PlayerPassEmojiRequestAndResponseHandler(emoji_index, null);
		playerPassEmojiRequest.Send();
	}

	public void SendAskCardRequest(int cardID)
    {
		AskForCardRequestAndResponseHandler askForCardRequest = new AskForCardRequestAndResponseHandler(cardID, null);
		askForCardRequest.Send();
	}

	public void SendDonateCardRequest(int askingRecordKey)
	{
		DonateCardRequestAndResponseHandler donateCardRequest = new DonateCardRequestAndResponseHandler(askingRecordKey, null);
		donateCardRequest.Send();
	}

	public void SendFinishOpenChestRequest(int chestKey, PlayerSeleteOrChangeForChest playerSelect)
    {
		FinishOpenChestRequestAndResponseHandler finishOpenChestRequest = new FinishOpenChestRequestAndResponseHandler(chestKey, playerSelect, null);
		finishOpenChestRequest.Send();
	}

	public void SendCompletePointMissionRequest(int missionKey)
	{
		CompletePointMissionRequestAndResponseHandler completePointMission = new CompletePointMissionRequestAndResponseHandler(missionKey, null);
		completePointMission.Send();
	}
	public void SendCompleteNormalMissionRequest(int missionKey)
	{
		CompleteNormalMissionRequestAndResponseHandler completeNormalMission = new CompleteNormalMissionRequestAndResponseHandler(missionKey, null);
		completeNormalMission.Send();
	}

	public void SendCompleteDailyFreeMissionRequest(int missionKey)
	{
		CompleteDailyFreeMissionRequestAndResponseHandler completeDailyFreeMission = new CompleteDailyFreeMissionRequestAndResponseHandler(missionKey, null);
		completeDailyFreeMission.Send();
	}
	public void SendRenewNormalMissionRequest(int missionKey, bool isUsingDiamond)
	{
		RenewNormalMissionRequestAndResponseHandler renewNormalMission = new RenewNormalMissionRequestAndResponseHandler(missionKey, isUsingDiamond, null);
		renewNormalMission.Send();
	}

	public void SendGetAllRewardFromSingleMailRequest(int mailKey)
	{
		ObtainMailAllRewardRequestResponseHandler obtainMailAllRewardRequest = new ObtainMailAllRewardRequestResponseHandler(mailKey, null);
		obtainMailAllRewardRequest.Send();
	}

	public void SendDeleteMailRequest(int mailKey)
    {
		DeleteMailRequestResponseHandler deleteMailRequest = new DeleteMailRequestResponseHandler(mailKey, null);
		deleteMailRequest.Send();
    }

	public void SendReadNewMailRequest(int mailKey)
    {
		ReadNewMailRequestResponseHandler readNewMailRequest = new ReadNewMailRequestResponseHandler(mailKey, null);
		readNewMailRequest.Send();
	}

	public void SendUserSendMailToAdminRequest(string content)
    {
		UserSendMailToAdminRequestResponseHandler userSendMailToAdminRequest = new UserSendMailToAdminRequestResponseHandler(content, null);
		userSendMailToAdminRequest.Send();
	}
    #endregion

#region Update UI
    /// <summary>
    /// With the defaults, NotAssign and a null mission are passed straight to the quest panel. The
    /// main panel's finished-quest count is refreshed as well.
    /// </summary>
    public void UpdateQuestList(EMissionType eMissionType = EMissionType.NotAssign, PlayerMissionDBEntity showMission = null)
    {
		OverlapUIManager.Instance.GetPanel<MainQuestPanel>(EUIPanelType.Popup).UpDateQuest(eMissionType, showMission);
		OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdateFinishQuestsCount();
	}

	public void UpdateChestList()
	{
		// Closes any open chest detail popup before both chest lists redraw from the player data.
		OverlapUIManager.Instance.ClosePopupDirectly<ChestInfoPanel>();
		OverlapUIManager.Instance.GetPanel<MainChestPanel>(EUIPanelType.Popup).UpdateChestList();
		OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdateChestList();
    }

	public void InitChestList()
	{
		OverlapUIManager.Instance.GetPanel<MainPanel>(EUIPanelType.Panel).UpdateChestList();
	}

	public void ClearChest()
	{
		OverlapUIManager.Instance.GetPanel<MainChestPanel>(EUIPanelType.Popup).ClearChest();
	}

	/// <summary>
	/// Applies chest rewards directly to the locally cached player data, one slot at a time. For
	/// example, a card slot with Param0 12 and NumberOfData 5, for a card the player lacks, adds
	/// card 12 at the lowest level for its rarity with 0 pieces and then sets its pieces to 5. Slot
	/// types other than card, money and diamond are ignored.
	/// </summary>
	public void AddRewardToPlayer(ChestRewardData inRewardData)
	{
		PlayerData local_playerdata = ClientDataController.Instance.fromServerData.playerData;
		for (int i = 0; i < inRewardData.Slots.Count; i++)
		{
			switch (inRewardData.Slots[i].TypeOfReward)
			{
				case RewardType.card:
					// A card not owned yet is created first, so the piece increment below can
					// index the dictionary without a missing key.
					if (!local_playerdata.playerCard.ContainsKey(inRewardData.Slots[i].Param0))
					{
                        CardRarityType cardRarity = BaseCardExcelManager.Instance.GetDataByID(inRewardData.Slots[i].Param0).rarityType;
                        // The new card's level is the lowest level the level-up table gives for
                        // its rarity.
                        int lv = CardLevelUpExcelManager.Instance.getMinLvDataByRarity(cardRarity).lv;
                        CardDBEntity newCard = new CardDBEntity(){
							CardID = inRewardData.Slots[i].Param0,
							CardLevel = lv,
							CardPiece = 0
						};
						local_playerdata.playerCard.Add(inRewardData.Slots[i].Param0, newCard);
					}
                    // Runs for both new and existing cards. For an existing card, the pieces add
                    // on top of the pieces it already has.
                    local_playerdata.playerCard[inRewardData.Slots[i].Param0].CardPiece += inRewardData.Slots[i].NumberOfData;
					break;
				case RewardType.money:
					// NumberOfData is cast to int before it is added to the account money. The
					// diamond case below does the same.
					local_playerdata.playerDBEntity.AccountMoney += (int)inRewardData.Slots[i].NumberOfData;
					break;
				case RewardType.diamond:
					local_playerdata.playerDBEntity.AccountDiamond += (int)inRewardData.Slots[i].NumberOfData;
					break;

				default:
                    break;
			}

		}
	}

	public void UpdatePlayerStat()
	{
		NewPlayerDataBarPanel.Instance.UpdatePlayerInfo();
	}
	public void UpdatePlayerStat(SingleFinalRewardData singleReward, bool hasoriginPos, Vector3 worldPos)
    {
		NewPlayerDataBarPanel.Instance.UpdatePlayerInfo(singleReward, hasoriginPos, worldPos);
	}

	public void UpdatePlayerStat(FinalRewardData finalReward, bool hasoriginPos, Vector3 worldPos)
	{
		NewPlayerDataBarPanel.Instance.UpdatePlayerInfo(finalReward, hasoriginPos, worldPos);
	}


	#endregion
	#endregion

	#region Scene Manager


	public void ShowLobby()
	{

	}

	/// <summary>
	/// Shows the login.
	/// </summary>
	public void ShowLogin()
	{
		// Close music
		AudioManager.Instance.StopAudio("music");

		// Makes sure both UI containers are active, so the login panel shown at the end can be
		// seen even if a battle scene had turned them off.
		if (OverlapUIManager.Instance.panelParentTrans.gameObject.activeSelf == false)
			OverlapUIManager.Instance.panelParentTrans.gameObject.SetActive(true);

		if (OverlapUIManager.Instance.barPanelTrans.gameObject.activeSelf == false)
			OverlapUIManager.Instance.barPanelTrans.gameObject.SetActive(true);

		// Hides every bar, cut-in, panel and popup, so no lobby or battle UI stays over the login
		// screen.
		OverlapUIManager.Instance.HideAllUIBase<UIBarBase>();
		OverlapUIManager.Instance.HideAllUIBase<UICutInBase>();
		OverlapUIManager.Instance.HideAllUIBase<UIPanelBase>();
		OverlapUIManager.Instance.HideAllUIBase<UIPopupBase>();

		// Clears the panel navigation stack and the current-panel reference, so going back cannot
		// return to a screen from the previous session.
		OverlapUIManager.Instance.ClearStack();
		OverlapUIManager.Instance.ClearCurrentRef();

		// The game definition flag picks which of the two login panels is shown.
		if (GameDefinitions.Instance.UI_NEW_LOGIN_DALTAVIA_VERSION)
			OverlapUIManager.Instance.ShowPanel<LoginNewVDaltaviaPanel>();
		else
			OverlapUIManager.Instance.ShowPanel<LoginPanelNew>();
	}

	/// <summary>
	/// Shows the game.
	/// </summary>
	public void ShowGame()
	{
	}
    /// <summary>
    /// Backs to login.
    /// </summary>
    public void BackToLogin()
	{
		// Clears the session flags and the cached player data first, so nothing shown afterwards
		// reads the old account.
		isMatching = false;
		isLogin = false;
		ClientDataController.Instance.fromServerData.playerData.SoftClearData();
		ClientDataController.Instance.clientLocalData.tempFlagTable = new Dictionary<string, string> ();
		TutorialRuntimeManager.instance.ShutDown();
		// Tears down a running battle: its objects are cleared, its GameObject is destroyed, and
		// the reference is set to null so later code sees that no battle is active.
		if (BattleBridgeController.Instance.battleController != null)
		{
			BattleBridgeController.Instance.battleController.ClearObjects();
			Destroy(BattleBridgeController.Instance.battleController.gameObject);
			BattleBridgeController.Instance.battleController = null;
		}

        // Drops any buffered input and goes back to buffering mode, so actions from the next
        // battle wait until RunAction empties the heap.
        BufferedCommand.Clear();
        commandCanRunImmediately = false;
        ClearChest();
        ShowLogin();
	}
    #endregion

#region Input Command Queue

	/// <summary>
	/// While commandCanRunImmediately is false, the action is stored in the heap. Once RunAction
	/// has found the heap empty, later actions run at once, on the caller's thread.
	/// </summary>
	public void StoreActionOrExecuteRightAway(Tuple<int, Action> newAction)
    {
		if (!commandCanRunImmediately)
		{
			BufferedCommand.Add(newAction);
		}
        else
        {
			newAction.Item2();
        }
    }

	/// <summary>
	/// Runs one buffered action per call. For example, with two actions stored, the first and
	/// second calls each run one action, and the third call finds the heap empty and switches to
	/// immediate mode.
	/// </summary>
	public void RunAction()
    {
		var min = BufferedCommand.ExtractDominating();
        if (min != null)
        {
			min.Item2();
		}
        else
        {
			commandCanRunImmediately = true;
		}
    }

	/// <summary>
	/// Empties the heap but leaves commandCanRunImmediately as it is. BackToLogin resets the flag
	/// separately.
	/// </summary>
	public void ClearBuffer()
    {
		BufferedCommand.Clear();
    }
#endregion

	#region Call back and Dispatch
	/// <summary>
	/// Takes out at most one response and one event per call. A tuple whose code has no registered
	/// handler is still removed and then dropped.
	/// </summary>
	private void FetchOPFromQ()
	{
        if (MainThreadResponseQueue.Count > 0)
        {
            lock (ResponseLock)
            {
                Tuple<PhotonOperationCode, ResponseBase> tuple = MainThreadResponseQueue.Dequeue();
                // The handler runs while ResponseLock is held, so network callbacks that try to
                // queue a response wait until it returns.
                if (OpToResponseHandler.ContainsKey(tuple.Item1))
                {
                    OpToResponseHandler[tuple.Item1].Handle((ResponseBase)tuple.Item2);
                }
            }

        }

        if (MainThreadEventQueue.Count > 0)
        {
            lock (EventLock)
            {
                Tuple<PhotonEventCode, EventBase> tuple = MainThreadEventQueue.Dequeue();
                if (OpToEventHandler.ContainsKey(tuple.Item1))
                {
                    OpToEventHandler[tuple.Item1].Handle(tuple.Item2);
                }
            }
		}
	}

	/// <summary>
	/// Connects to photon.
	/// </summary>
	public void ConnectToPhoton()
	{
		// Gets the client for the configured device type and initializes it. Disconnect and
		// failed-connect notices are turned into queued events, so their popups are built on the
		// main thread.
		DorvimexPhotonClient playerSetting = DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
		playerSetting.Initialize();

		playerSetting.DisconnectHandler += () => { CreateDisconnectPopup(); };
		playerSetting.FailToConnectHandler += () => { CreateFailConnectPopup(); };
	}

    /// <summary>
    /// Releases the Photon client when the application quits, but only if one was created.
    /// </summary>
    private void OnApplicationQuit()
    {
        Dorvimex.PhotonClient.DorvimexPhotonClient _client = DorvimexPhotonClient.Instance;
        if (_client != null)
            _client.Release();
    }
	/// <summary>
	/// Builds a local ClientDisconnectEvent and puts it through the normal event queue. The popup
	/// appears only if RegisterEvent has mapped ClientDisconnectEventHandler to this code;
	/// otherwise FetchOPFromQ drops it.
	/// </summary>
	private void CreateDisconnectPopup()
    {
        ClientDisconnectEvent disconnectEvent = new ClientDisconnectEvent(GameOPResultCode.Success);
        Tuple<PhotonEventCode, EventBase> eventTuple = new Tuple<PhotonEventCode, EventBase>(PhotonEventCode.ClientDisconnectEvent, (EventBase)disconnectEvent);
        MainThreadEventQueue.Enqueue(eventTuple);
    }

	/// <summary>
	/// Uses the same path as CreateDisconnectPopup. ClientFailToConnectEventHandler picks the event
	/// up on a later frame.
	/// </summary>
	public void CreateFailConnectPopup()
	{
        ClientFailToConnectEvent failToConnectEvent = new ClientFailToConnectEvent(GameOPResultCode.Success);
        Tuple<PhotonEventCode, EventBase> eventTuple = new Tuple<PhotonEventCode, EventBase>(PhotonEventCode.ClientFailToConnectEvent, (EventBase)failToConnectEvent);
        MainThreadEventQueue.Enqueue(eventTuple);
    }

    #region Register Callback


    /// <summary>
    /// Unregisters the callback for T before queuing. RegisterHandler registers a callback again
    /// each time a handler is registered for a response type.
    /// </summary>
    public void ResponseCallBack<T>(T response) where T : ResponseBase
	{
		DorvimexPhotonClient.Instance.unregisterCallback<T>();
		// The response's numeric Code becomes the key that FetchOPFromQ uses to look up the
		// handler.
		Tuple<PhotonOperationCode, ResponseBase> responseTuple = new Tuple<PhotonOperationCode, ResponseBase>((PhotonOperationCode)response.Code, (ResponseBase)response);
		lock (ResponseLock)
		{
			MainThreadResponseQueue.Enqueue(responseTuple);
		}
	}

	/// <summary>
	/// Unlike ResponseCallBack, this leaves the callback registered, so every later event of type T
	/// is queued as well.
	/// </summary>
	public void EventCallBack<T>(T incomeEvent) where T : EventBase
	{
		Tuple<PhotonEventCode, EventBase> eventTuple = new Tuple<PhotonEventCode, EventBase>((PhotonEventCode)incomeEvent.Code, (EventBase)incomeEvent);
		lock (EventLock)
		{
			MainThreadEventQueue.Enqueue(eventTuple);
		}
	}

	/// <summary>
	/// Registers the network callback for response type U and maps the operation code to this
	/// handler. A later call for the same code replaces the mapped handler.
	/// </summary>
	public void RegisterHandler<T, U>(PhotonOperationCode code, T handler) where T : TemplateRequestAndResponseHandler<U> where U : ResponseBase
	{
		DorvimexPhotonClient.Instance.registerCallback<U>(ResponseCallBack);
		OpToResponseHandler[code] = handler;
	}

	/// <summary>
	/// The same two steps for events. The TemplateEventHandler constructor calls this, so each new
	/// handler instance takes over its own code.
	/// </summary>
	public void RegisterEventHandler<T, U>(PhotonEventCode code, T handler) where T : TemplateEventHandler<U> where U : EventBase
	{
		DorvimexPhotonClient.Instance.registerCallback<U>(EventCallBack);
		OpToEventHandler[code] = handler;
	}

	#endregion

	/// <summary>
	/// Creates one instance of every concrete BaseEventHandler subclass in the executing assembly
	/// through its declared parameterless constructor, public or not. The instance is not kept
	/// here: its base constructor registers it, and OpToEventHandler keeps it alive. Every such
	/// subclass needs a parameterless constructor, because GetConstructor returns null without one.
	/// A second call creates new instances, which replace the mapped handlers.
	/// </summary>
	public void RegisterEvent()
	{
        Type[] assemblyTypes = System.Reflection.Assembly.GetExecutingAssembly().GetTypes();
        foreach (Type type in assemblyTypes)
        {
            if (!type.IsAbstract && type.IsSubclassOf(typeof(BaseEventHandler)))
            {
                BaseEventHandler instance = (BaseEventHandler)type.GetConstructor(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null).Invoke(null);
            }
        }
    }
    #endregion
}

/// <summary>
/// A non-generic base, so one dictionary can hold event handlers of every event type.
/// </summary>
public abstract class BaseEventHandler
{
    public abstract void Handle(EventBase incomeEvent);
}

/// <summary>
/// Ties an event type T to an event code and registers itself when it is constructed. The
/// constructor reads the abstract Code before any derived constructor body runs, so an override of
/// Code must not depend on fields that the subclass sets.
/// </summary>
public abstract class TemplateEventHandler<T> : BaseEventHandler where T : EventBase
{
    public abstract PhotonEventCode Code { get; }
    protected ConnectionController connectionController = null;
    public abstract void Handle(T baseEvent);
    public TemplateEventHandler()
    {
        connectionController = ConnectionController.Instance;
        connectionController.RegisterEventHandler<TemplateEventHandler<T>, T>(Code, this);
    }
    /// <summary>
    /// Sealed, so FetchOPFromQ always ends up in the typed Handle. An event whose runtime type is
    /// not T makes this cast throw InvalidCastException.
    /// </summary>
    public sealed override void Handle(EventBase incomeEvent)
    {
        T type = (T)incomeEvent;
        Handle(type);
    }
}

/// <summary>
/// Logs each incoming battle input at error level, then passes the event to the battle bridge.
/// </summary>
public class BattlePlayerInputEventHandler : TemplateEventHandler<BattlePlayerInputEvent>
{
    public BattlePlayerInputEventHandler() : base() { }
    public override PhotonEventCode Code => PhotonEventCode.BattlePlayerInputEvent;
    public override void Handle(BattlePlayerInputEvent Event)
    {
        DorvimexLogger.LogError("incomeEvent->Recieve playerEvent !!" + Event.pia.GetType());
        BattleBridgeController.Instance.OnRecieve_BattlePlayerInputEvent(Event);
    }
}

/// <summary>
/// Stops any resume countdown and shows a localized disconnect popup. The button returns to login
/// when there is no current panel or when the current panel is not LoginPanelNew. On that login
/// panel, this handler does not set ButtonDel.
/// </summary>
public class ClientDisconnectEventHandler : TemplateEventHandler<ClientDisconnectEvent>
{
    public ClientDisconnectEventHandler() : base() { }
    public override PhotonEventCode Code => PhotonEventCode.ClientDisconnectEvent;
    public override void Handle(ClientDisconnectEvent Event)
    {
        OverlapUIManager.Instance.GetPanel<ResumingGamePanel>(EUIPanelType.Popup).StopCountDownRunning();

        OneButtonPopUpPanel popup = OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
        popup.SetText(Localizer.GetLocalization("UITextCategory", "ClientDisconnected"));
        if (OverlapUIManager.Instance.currentPanel != null && OverlapUIManager.Instance.currentPanel.GetType() != typeof(LoginPanelNew))
        {
            popup.ButtonDel = new OneButtonPopUpPanel.NoArg(connectionController.BackToLogin);
        }
        if (OverlapUIManager.Instance.currentPanel == null)
        {
            popup.ButtonDel = new OneButtonPopUpPanel.NoArg(connectionController.BackToLogin);
        }
    }
}

/// <summary>
/// Shows a localized connection-failure popup whose button always calls BackToLogin, whatever panel
/// is current.
/// </summary>
public class ClientFailToConnectEventHandler : TemplateEventHandler<ClientFailToConnectEvent>
{
    public ClientFailToConnectEventHandler() : base() { }
    public override PhotonEventCode Code => PhotonEventCode.ClientFailToConnectEvent;
    public override void Handle(ClientFailToConnectEvent Event)
    {
        OneButtonPopUpPanel popup = OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
        popup.SetText(Localizer.GetLocalization("UITextCategory", "ClientFailToConnect"));
        popup.ButtonDel = () => { connectionController.BackToLogin(); };
    }
}

/// <summary>
/// Mapped to the DuplicatePlayerEvent code but typed to ForceLogOutEvent. It stops the resume
/// countdown and sends the player back to login through the popup button.
/// </summary>
public class DuplicatePlayerEventHandler : TemplateEventHandler<ForceLogOutEvent>
{
    public DuplicatePlayerEventHandler() : base() { }
    public override PhotonEventCode Code => PhotonEventCode.DuplicatePlayerEvent;
    public override void Handle(ForceLogOutEvent Event)
    {
        OverlapUIManager.Instance.GetPanel<ResumingGamePanel>(EUIPanelType.Popup).StopCountDownRunning();

        OneButtonPopUpPanel popup = OverlapUIManager.Instance.PopupDirectly<OneButtonPopUpPanel>();
        popup.SetText(Localizer.GetLocalization("UITextCategory", "LoginDuplicate"));
        popup.ButtonDel = new OneButtonPopUpPanel.NoArg(connectionController.BackToLogin);
    }
}

/// <summary>
/// Applies the battle result to the cached player data. The event is given to the result popup
/// before the deck check, so the popup gets it even when usedDeckID is not a local deck and the
/// remaining updates are skipped.
/// </summary>
public class FinishBattleEventHandler : TemplateEventHandler<FinishBattleEvent>
{
    public FinishBattleEventHandler() : base() { }
    public override PhotonEventCode Code => PhotonEventCode.FinishBattleEvent;
    public override void Handle(FinishBattleEvent Event)
    {
        DorvimexLogger.Log("FinishBattleEvent");

        OverlapUIManager.Instance.GetPanel<BattleResultPopup>(EUIPanelType.Popup).finishBattleEvent = Event;
        if (!ClientDataController.Instance.fromServerData.playerData.playerDeck.ContainsKey(Event.usedDeckID)) return;

        #region ChestReward
        if (Event.chestStatus == EAfterBattleChestStatus.WinnerChest_Normal && Event.chestDBEntity != null)
        {
            // Dictionary.Add is used, so a chest key that is already cached throws
            // ArgumentException instead of being overwritten.
            ClientDataController.Instance.fromServerData.playerData.playerChest.Add(Event.chestDBEntity.Key, Event.chestDBEntity);
            connectionController.UpdateChestList();
        }
        #endregion

        #region FinalReward
        if (Event.finalReward != null)
        {
            // The final reward is applied through a game operation on the cached player data, not
            // through AddRewardToPlayer.
            ApplyFinalRewardGOP apply = new ApplyFinalRewardGOP(Event.finalReward);
            apply.execute(ClientDataController.Instance.fromServerData.playerData);

        }
        #endregion


        #region Card RecentUseTimes
        string playerKey = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey;
        // The play count is increased before the recent-use check below, so the battle that
        // crosses RECENT_USE_CARD_COUNT_TIME already causes the decay.
        ClientDataController.Instance.fromServerData.playerData.playerDBEntity.TotalPlayCount++;
        if (Event.eloTable[playerKey].battleResult == EBattleResult.Win)
        {
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.WinCount++;
        }

        var _PlayerPBEntity = ClientDataController.Instance.fromServerData.playerData.playerDBEntity;
        // Once the play count exceeds the threshold, every card's RecentUseTimes drops by one per
        // battle and never goes below zero. A card in the used deck then gains one, so a card at 3
        // goes to 2 and back to 3.
        if (_PlayerPBEntity.TotalPlayCount > GameDefinitions.Instance.RECENT_USE_CARD_COUNT_TIME)
        {
            foreach (var item in ClientDataController.Instance.fromServerData.playerData.playerCard)
            {
                if (item.Value.RecentUseTimes > 0) item.Value.RecentUseTimes--;
            }
        }

        DeckDBEntity deckInBattle = ClientDataController.Instance.fromServerData.playerData.playerDeck[Event.usedDeckID];
        var cardList = deckInBattle.CardsInDeck;
        foreach (var item in cardList)
        {
            // Each card in the used deck must exist in playerCard; a missing card id throws
            // KeyNotFoundException.
            ClientDataController.Instance.fromServerData.playerData.playerCard[item.Value.CardId].RecentUseTimes++;
        }
        if (Event.eloTable.ContainsKey(playerKey))
        {
            // Takes the post-battle ELO from the server table and raises HighestELO only when the
            // new value is higher, for example 1500 over a best of 1480.
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ELO = Event.eloTable[playerKey].afterElo;
            if (ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ELO > ClientDataController.Instance.fromServerData.playerData.playerDBEntity.HighestELO)
            {
                ClientDataController.Instance.fromServerData.playerData.playerDBEntity.HighestELO = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ELO;
            }
        }
        ClientDataController.Instance.fromServerData.playerData.playerDBEntity.LastUsedDeckID = Event.usedDeckID;
        #endregion
        // Refreshes the arena record last, after all counters and ELO values are updated.
        OverlapUIManager.Instance.GetPanel<NewMatchMakingPanel>(EUIPanelType.Panel).RefreshArenaRecord();
    }
}

public class GetChestEventHandler : TemplateEventHandler<GetChestEvent>
{
    public GetChestEventHandler() : base() { }
    public override PhotonEventCode Code => PhotonEventCode.GetChestEvent;
    /// <summary>
    /// Adds the chest to the cached player data and redraws the chest lists. Dictionary.Add throws
    /// if that chest key is already present.
    /// </summary>
    public override void Handle(GetChestEvent Event)
    {
        DorvimexLogger.Log("GetNewChest");
        ClientDataController.Instance.fromServerData.playerData.playerChest.Add(Event.Chest.Key, Event.Chest);
        connectionController.UpdateChestList();
    }
}
