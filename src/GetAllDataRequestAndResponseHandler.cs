/*
 * Loads the whole player record after login and moves the client from the login screen into the
 * game. Handle fills each missing collection or entity in the response with an empty one and
 * replaces the local player data with it. It then queues an open request for a chest left opening,
 * initialises the tutorial, and queues showing the main panel. Next it hides the login or loading
 * panel, and the hide callback shows the player data bar, refreshes stats and calls RunAction.
 * Send uses the login data that the login handlers store before sending this request.
 */
using Dorvimex.PhotonClient;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Facebook.Unity;
using Dorvimex.Core.Libraries;
using FenleLin;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.GameOP;

/// <summary>
/// Get all data request resolve
/// </summary>
public class GetAllDataRequestAndResponseHandler : TemplateRequestAndResponseHandler<GetAllPlayerDataResponse>
{
    // Send data
    public GetAllDataRequestAndResponseHandler(
        System.Action<GetAllPlayerDataResponse> callback = null) : base(callback)
    {
    }
    public override PhotonOperationCode Code
    {
        get
        {
            return PhotonOperationCode.GetAllDataOperation;
        }
    }
    public override void Send()
    {
        GetAllPlayerDataRequest request = new GetAllPlayerDataRequest(
            ClientDataController.Instance.fromServerData.playerData.loginData);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }
    public override void Handle(GetAllPlayerDataResponse Response)
    {
        if (Response.Result.IsGeneralSuccsess())
        {
            #region Data check
            // Each null collection is replaced with an empty one, so later code such as the chest
            // loop below can read it without null checks.
            Response.retData.friendStatus = Response.retData.friendStatus ?? new Dictionary<string, FriendStatus>();
            Response.retData.pendingFriend = Response.retData.pendingFriend ?? new Dictionary<string, PendingFriendDBEntity>();
            Response.retData.playerCard = Response.retData.playerCard ?? new Dictionary<int, CardDBEntity>();
            Response.retData.playerChest = Response.retData.playerChest ?? new SortedDictionary<int, ChestDBEntity>();
            Response.retData.playerDeck = Response.retData.playerDeck ?? new SortedDictionary<int, DeckDBEntity>();
            Response.retData.playerMail = Response.retData.playerMail ?? new SortedDictionary<int, MailDBEntity>();
            Response.retData.playerUnion = Response.retData.playerUnion ?? new UnionData();
            Response.retData.playerFlag = Response.retData.playerFlag ?? new Dictionary<string, PlayerFlagDBEntity>();
            Response.retData.playerLastBattleDeck = Response.retData.playerLastBattleDeck ?? new LastBattleDeckDBEntity();
            #endregion
            // The whole local player data object is replaced; anything set only on the old object
            // is dropped unless the response carries it.
            ClientDataController.Instance.fromServerData.playerData = Response.retData;

            // If player has last battle chest, try to open it.
            foreach (var chestDB in ClientDataController.Instance.fromServerData.playerData.playerChest.Values)
            {
                // Only the first chest found in the IsOpening state gets a queued open request;
                // the break stops the loop there.
                if(chestDB.ActiveStatus == EChestActiveStatus.IsOpening)
                {
                    // chestDB is declared inside the foreach, so the lambda keeps this chest's key
                    // even if it runs later.
                    System.Action action = () => {ConnectionController.Instance.SendOpenChestRequest(chestDB.Key);};
                    connectionController.StoreActionOrExecuteRightAway(new System.Tuple<int, System.Action>(10, action));
                    break; 
                }
            }

            TutorialRuntimeManager.instance.Init();

            //data獲取到後要做的事
            System.Action action1 = () => {OverlapUIManager.Instance.ShowPanel<MainPanel>();
                                          AudioManager.Instance.PlayMainMusic();
                                          connectionController.InitChestList();
                                          connectionController.RunAction();};
            // Showing the main panel, starting music, setting up the chest list and RunAction are
            // passed to StoreActionOrExecuteRightAway after the chest action queued above.
            connectionController.StoreActionOrExecuteRightAway(new System.Tuple<int, System.Action>(100, action1));

            //Hide loading panel
            if(GameDefinitions.Instance.UI_NEW_LOGIN_BART_VERSION)
            {
                LoginNewVBartPanel panel = OverlapUIManager.Instance.GetPanel<LoginNewVBartPanel>(EUIPanelType.Panel);
                // On the new login UI, the login panel is hidden, and the bar, stat refresh and
                // RunAction follow in the hide callback.
                OverlapUIManager.Instance.HidePanel<LoginNewVBartPanel>(()=>{OverlapUIManager.Instance.ShowBar<NewPlayerDataBarPanel>(); connectionController.UpdatePlayerStat();connectionController.RunAction();});

            }
            else
                OverlapUIManager.Instance.HidePanel<LoadingPanel>(
                    () => 
                    {
                        // On the older UI, the login panel is hidden only after the loading panel
                        // has finished hiding, followed by the bar, stat refresh and RunAction.
                        OverlapUIManager.Instance.HidePanel<LoginPanelNew>();
                        OverlapUIManager.Instance.ShowBar<NewPlayerDataBarPanel>();
                        connectionController.UpdatePlayerStat();connectionController.RunAction();
                    });

            //reset 
            if(OverlapUIManager.Instance.IsPanelExist<MissionPanel>())
                OverlapUIManager.Instance.GetPanel<MissionPanel>(EUIPanelType.Panel).isObjectRecreateRequire = true;
        }
        else
            ErrorHandle(Response.Result);
    }
}
