/*
 * Input handler for an AI seat in a connected battle: it wraps each action in a
 * BattlePlayerInputRequest with the room id and the logged-in player's key and sends it over
 * Photon.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using FenleLin;
using UnityEngine;

public class ClientAIInputHandler : PlayerInputHandlerBase
{
    DorvimexPhotonClient client;
    public ClientAIInputHandler(DorvimexPhotonClient client, BattleInputExecutorBase executor) : base(executor)
    {
        this.client = client;
    }

    public override void HandleAction(PlayerInputActionBase playerAction)
    {
        // With no client, the action is dropped without notice.
        if (client == null)
        {
            return;
        }

        BattlePlayerInputRequest request = new BattlePlayerInputRequest(executor.controller.battleSetting.roomId, ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey, playerAction);
        client.SendRequest(request, false);

    }

}
