/*
 * Input handler for the opposing player in a connected battle; it keeps the Photon client and the
 * executor and adds no other behaviour to its base.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using FenleLin;
using UnityEngine;

public class ClientOtherPlayerInputHandler : PlayerInputHandlerBase
{
    DorvimexPhotonClient client;
    public ClientOtherPlayerInputHandler(DorvimexPhotonClient client, BattleInputExecutorBase executor) : base(executor)
    {
        this.client = client;
    }
}
