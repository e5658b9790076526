using Dorvimex.PhotonClient;
using FenleLin;
using System.Collections.Generic;

// Another player of an online battle: its inputs are made on its own client and reach this one
// as the server's BattlePlayerInputEvent, so this executor only keeps track of what is awaited.
public class ConnectOtherBattleInput : UnityBattleInputExecutorBase
{
    public override void SetData(PlayerBase ownPlayer, BattleController controller)
    {
        base.SetData(ownPlayer, controller);
        // Set after base.SetData, so this handler replaces any the base assigned. The other
        // player's inputs arrive from the server through it.
        handler = new ClientOtherPlayerInputHandler(DorvimexPhotonClient.Instance, this);
    }

    /// <summary>
    /// This method and the Waiting methods below only call the base and log. The input itself comes
    /// from the other client through the server.
    /// </summary>
    public override void WaitingAction()
    {
        base.WaitingAction();
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Other's Action " + ownPlayer);
    }

    public override void WaitingDirectionInput(PlayerBase targetPlayer, List<EDirection> directions)
    {
        base.WaitingDirectionInput(targetPlayer, directions);
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Other's Direction " + ownPlayer);
    }

    public override void WaitingBuildWonder(PlayerBase targetPlayer, SelectBuildWonderDA da)
    {
        base.WaitingBuildWonder(targetPlayer, da);
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Other's Wonder " + ownPlayer);
    }

    public override void WaitingDiscard(PlayerBase targetPlayer, SelectDiscardDA da)
    {
        base.WaitingDiscard(targetPlayer, da);
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Other's Discard " + ownPlayer);
    }
}
