/*
 * Sets up a networked battle. Each player in the battle settings gets a connection input type, and
 * AI entries also initialise the AI decision maker from their behaviour data. Per frame it runs
 * the action timer down, it sends an acknowledgement with the room id and player key through the
 * Photon client, and it passes turn-time refreshes to every player input.
 */
using FenleLin;
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.PhotonClient;
using UnityEngine;
using UnityEngine.Rendering;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon;
using FenleLin.DisplayActionHandler;
using Dorvimex.SevenSouls;
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Photon;

public class ClientConnectBattleController : ClientBattleControllerBase
{
    private void Awake()
    {
        // Stores this component in mInstance as the active battle controller.
        mInstance = this;
    }

    void Update()
    {
        // Time only runs down while some remains and the countdown flag is set, so a paused or
        // expired timer is left as it is.
        if(this.GetActionTime()>0 && this.continueCountDown){
            this.MinusTimeReturnActionTime(Time.deltaTime);
        }
    }

    public override void SetInputs(string yourAccountID)
    {
        base.SetInputs(yourAccountID);
        // One input type is appended for each player, in list order.
        for (int i = 0; i < battleSetting.playerInfoList.Count; i++)
        {
            Debug.LogWarning(battleSetting.playerInfoList[i].playerAccountId + " " +
                             battleSetting.playerInfoList[i].isAI);
            if (battleSetting.playerInfoList[i].playerAccountId == yourAccountID && battleSetting.playerInfoList[i].isAI == false)
            {
                inputTypes.Add(BattleInputType.Connection_Self);
            }
            else if (battleSetting.playerInfoList[i].playerAccountId == yourAccountID && battleSetting.playerInfoList[i].isAI == true ||
                     battleSetting.playerInfoList[i].isAI == true &&
                     battleSetting.playerInfoList[i].connectAIType == ConnectAIType.PretentPvAI)
            {
                // Reached for the local account when it is flagged as AI, or for any PretentPvAI
                // entry whoever owns it, since && binds tighter than ||.
                inputTypes.Add(BattleInputType.Connection_AI_Self);
                var behaID = battleSetting.playerInfoList[i].AIBehaviorID;
                var info = FenleLin.BattlePlayerInfo.GetAIPlayerInfo(behaID);
                var AIData = info.aIPlayerData;
                AIDecisionMaker.Instance.Init(AIData);
            }
            else if (battleSetting.playerInfoList[i].isAI == true && battleSetting.playerInfoList[i].connectAIType == ConnectAIType.ServerSideAI)
            {
                // Only ServerSideAI entries not caught above land here; every other entry, human
                // or AI, becomes Connection_OtherPlayer.
                inputTypes.Add(BattleInputType.Connection_AI);
                var behaID = battleSetting.playerInfoList[i].AIBehaviorID;
                var info = FenleLin.BattlePlayerInfo.GetAIPlayerInfo(behaID);
                var AIData = info.aIPlayerData;
                AIDecisionMaker.Instance.Init(AIData);
            }
            else
            {
                inputTypes.Add(BattleInputType.Connection_OtherPlayer);
            }
        }
    }

    public override void SendAck()
    {
        base.SendAck();
        var request = new SCAckRequest(battleSetting.roomId,
            ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey);
        DorvimexPhotonClient.Instance.SendRequest(request);
    }

    public override void RefreshTurnTime(float turnTime)
    {
        base.RefreshTurnTime(turnTime);
        foreach (var input in playerInputs.Values)
        {
            input.RefreshTurnTime(dataModel.currentPlayerIndex, turnTime);
        }
    }
}
