using Dorvimex.PhotonClient;
using FenleLin;
using System.Collections.Generic;

// The AI of an online battle played on the server side (ConnectAIType.ServerSideAI): the server
// decides its inputs and sends them as BattlePlayerInputEvent, so this executor only keeps track
// of what is awaited and never decides nor sends anything itself.
public class ConnectAIBattleInput : UnityBattleInputExecutorBase
{
    public override void SetData(PlayerBase ownPlayer, BattleController controller)
    {
        base.SetData(ownPlayer, controller);
        // Set after base.SetData, so this handler replaces any the base assigned. Inputs for this
        // player arrive from the server through it.
        handler = new ClientOtherPlayerInputHandler(DorvimexPhotonClient.Instance, this);
    }

    /// <summary>
    /// This method and the Waiting methods below only call the base and log. No input is made here.
    /// </summary>
    public override void WaitingAction()
    {
        base.WaitingAction();
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Server AI's Action " + ownPlayer);
    }

    public override void WaitingDirectionInput(PlayerBase targetPlayer, List<EDirection> directions)
    {
        base.WaitingDirectionInput(targetPlayer, directions);
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Server AI's Direction " + ownPlayer);
    }

    public override void WaitingBuildWonder(PlayerBase targetPlayer, SelectBuildWonderDA da)
    {
        base.WaitingBuildWonder(targetPlayer, da);
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Server AI's Wonder " + ownPlayer);
    }

    public override void WaitingDiscard(PlayerBase targetPlayer, SelectDiscardDA da)
    {
        base.WaitingDiscard(targetPlayer, da);
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Server AI's Discard " + ownPlayer);
    }
}
