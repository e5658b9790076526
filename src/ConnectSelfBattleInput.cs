/*
 * Executor for the local human in a connected battle: it always counts as self, attaches
 * BattleInputPanel1, and sends chosen actions to the server through ClientPlayerInputHandler.
 * Action and direction prompts only log and defer to the base, which leaves the choice to the UI
 * receiver, while wonder prompts may be answered automatically.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using FenleLin;
using System.Collections.Generic;
using System;
public class ConnectSelfBattleInput : UnityBattleInputExecutorBase
{
    public override Type attachUIType
    {
        get
        {
            return typeof(BattleInputPanel1);
        }
    }

    public override bool isSelf
    {
        get
        {
            return true;
        }
    }

    public override void SetData(PlayerBase ownPlayer, BattleController controller)
    {
        base.SetData(ownPlayer, controller);
        handler = new ClientPlayerInputHandler(DorvimexPhotonClient.Instance, this);
    }


    public override void WaitingAction()
    {
        base.WaitingAction();
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Self's Action " + ownPlayer);

    }

    public override void WaitingDirectionInput(PlayerBase targetPlayer, List<EDirection> directions)
    {
        base.WaitingDirectionInput(targetPlayer, directions);
        Dorvimex.Core.Libraries.DorvimexLogger.Log("Self's Direction " + ownPlayer);

    }

    /// <summary>
    /// When the player cannot afford the next level, it declines at once with Empty at originLevel.
    /// With auto-upgrade on and enough mana, a plot above level 0 with one allowed type goes
    /// straight to originLevel + 1, for example 2 to 3. A level-0 plot or a choice of types is
    /// passed to the base so the UI asks the player.
    /// </summary>
    public override void WaitingBuildWonder(PlayerBase targetPlayer, SelectBuildWonderDA da)
    {

        int upgradeCost = WonderActionGetter.Instance.GetCostOfLevelUpWonder(da.originLevel + 1);
        if (ClientDataController.Instance.clientLocalData.autoUpgradeWonder)
        {
            if (targetPlayer.currentMana < upgradeCost)
            {
                handler.HandleAction(new ConstructWonderPIAction(ownPlayer.playerIndex, da.targetWonderIndex, EWonderType.Empty, da.originLevel, true, true));
            }
            else
            {
                if (da.allowWonderType.Count == 1 && da.originLevel != 0)
                {
                    handler.HandleAction(new ConstructWonderPIAction(ownPlayer.playerIndex, da.targetWonderIndex, da.allowWonderType[0], da.originLevel + 1, false, false));
                }
                else
                {
                    base.WaitingBuildWonder(targetPlayer, da);
                }

            }

        }
        else
        {
            if (targetPlayer.currentMana < upgradeCost)
            {
                handler.HandleAction(new ConstructWonderPIAction(ownPlayer.playerIndex, da.targetWonderIndex, EWonderType.Empty, da.originLevel, true, true));
            }
            else
            {
                base.WaitingBuildWonder(targetPlayer, da);
            }
        }
    }

}
