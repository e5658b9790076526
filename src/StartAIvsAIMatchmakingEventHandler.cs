/*
 * Starts an AI-versus-AI battle. It ends the matching state, records the room ID from the battle
 * settings in the cached player entity and forwards the event to BattleBridgeController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Data;
using Dorvimex.Core.Photon.Operations;
using FenleLin;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;



public class StartAIvsAIMatchmakingEventHandler : TemplateEventHandler<StartAIvsAIMatchmakingEvent>
{
    /// <summary>
    /// Settings of the most recent event, kept after Handle returns.
    /// </summary>
    private BattleSetting battleSetting;


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.StartAIvsAIMatchmakingEvent; }
    }


    public override void Handle(StartAIvsAIMatchmakingEvent Event)
    {
        connectionController.isMatching = false;

        battleSetting = Event.battleSetting;

        // Recorded before the bridge receives the event.
        ClientDataController.Instance.fromServerData.playerData.playerDBEntity.RoomID = battleSetting.roomId;

        BattleBridgeController.Instance.OnRecieve_StartAIvsAIMatchmakingEvent(Event);
    }


}
