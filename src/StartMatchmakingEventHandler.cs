/*
 * Starts a matched battle when the server reports a match. It clears the matching flag, records
 * the room ID and saves the local player's deck as the last battle deck. Then it forwards the
 * event to BattleBridgeController.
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
using Dorvimex.Game.EntityData;



public class StartMatchmakingEventHandler : TemplateEventHandler<StartMatchmakingEvent>
{
    private BattleSetting battleSetting;


    public override PhotonEventCode Code
    {
        get { return PhotonEventCode.StartMatchmakingEvent; }
    }


    public override void Handle(StartMatchmakingEvent Event)
    {
        connectionController.isMatching = false;

        battleSetting = Event.battleSetting;
        ClientDataController.Instance.fromServerData.playerData.playerDBEntity.RoomID = battleSetting.roomId;

        //Record last battle deck data
        for (int i = 0; i < battleSetting.playerInfoList.Count; i++)
        {
            // Entries are matched by account ID against the local PlayerKey. If none matches, the
            // last battle deck stays as it was; if several match, the last one wins.
            if (battleSetting.playerInfoList[i].playerAccountId == ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey)
            {
                DeckDBEntity playerDeck = battleSetting.playerInfoList[i].playerDeck;
                LastBattleDeckDBEntity lastBattleDeck = new LastBattleDeckDBEntity(playerDeck);
                ClientDataController.Instance.fromServerData.playerData.playerLastBattleDeck = lastBattleDeck;
            }
        }

        // Forwarded after the cache updates, so they are in place when the bridge runs.
        BattleBridgeController.Instance.OnRecieve_StartMatchmakingEvent(Event);
    }


}
