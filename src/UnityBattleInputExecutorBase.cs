/*
 * Base class for the Unity-side input executors. Each override first runs the engine's base method
 * and then forwards the same prompt or update to the optional IBattleInputReciever. When reciever
 * is null the forwarding is skipped, so bot and AI subclasses can run without one.
 */
using FenleLin;
using System;
using System.Collections.Generic;

public class UnityBattleInputExecutorBase : BattleInputExecutorBase
{
    public IBattleInputReciever reciever;
    /// <summary>
    /// The UI panel type a subclass wants attached; null means no panel.
    /// </summary>
    public virtual Type attachUIType
    {
        get
        {
            return null;
        }
    }

    public override void WaitingAction()
    {
        base.WaitingAction();

        // Runs after the base method, so the receiver sees the prompt only once the engine-side
        // handling is done.
        if (reciever!=null)
        {
            reciever.OnWaitingActions(this);
        }
    }
    public override void WaitingDirectionInput(PlayerBase targetPlayer, List<EDirection> direction)
    {
        base.WaitingDirectionInput(targetPlayer,direction);

        if (reciever != null)
        {
            reciever.OnWaitingDirectionInput(this, targetPlayer, direction);
        }
    }



    public override void WaitingBuildWonder(PlayerBase targetPlayer,SelectBuildWonderDA da)
    {
        base.WaitingBuildWonder(targetPlayer,da);
        if (reciever != null)
        {
            reciever.OnWaitingBuildWonder(this, da);
        }
    }


    public override void WaitingDiscard(PlayerBase targetPlayer,SelectDiscardDA da)
    {
        base.WaitingDiscard(targetPlayer,da);
        if (reciever != null)
        {
            reciever.OnWaitingDiscard(this, targetPlayer, da);
        }
    }

    public override void RefreshData(EUIType eUIType)
    {
        base.RefreshData(eUIType);
        if (reciever != null)
        {
            reciever.OnRefreshData(this, eUIType);
        }
    }

    /// <summary>
    /// Turn-time and history updates reach the receiver without the executor reference, unlike the
    /// prompt callbacks, which pass this.
    /// </summary>
    public override void RefreshTurnTime(int playerIndex, float turnTime)
    {
        base.RefreshTurnTime(playerIndex, turnTime);
        if (reciever != null)
        {
            reciever.OnRefreshTurnTime(playerIndex, turnTime);
        }
    }
    public override void AddHistory(BattleHistory history)
    {
        base.AddHistory(history);
        if (reciever != null)
        {
            reciever.OnAddHistory(history);
        }


    }
}
