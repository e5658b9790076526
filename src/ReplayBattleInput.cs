/*
 * Executor used for both sides of a replay: it shows ReplayInputPanel, routes actions to
 * LocalPlayerInputHandler, and inherits all prompt handling from its base.
 */
using FenleLin;
using System;

using UnityEngine;

public class  ReplayBattleInput :UnityBattleInputExecutorBase
{
    public bool isAutoPlay;
    public override Type attachUIType
    {
        get
        {
            return typeof(ReplayInputPanel);
        }
    }

   

    public override void SetData(PlayerBase ownPlayer, BattleController controller)
    {
        base.SetData(ownPlayer, controller);
        handler = new LocalPlayerInputHandler(this);
    }

   
}
