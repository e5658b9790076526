/*
 * Plays back a recorded battle. Stored player input actions wait in replayPIAQueue and are moved
 * in batches into the live action queue. Inputs are marked Replay_Self or Replay_OtherPlayer by
 * account id, display actions go to replay handlers found by reflection, and UI and syncing are
 * off.
 */
using FenleLin;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.PhotonClient;
using UnityEngine;
using UnityEngine.Rendering;
using Dorvimex.Game;
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using System.Linq;
using Dorvimex.Core.Photon;
using FenleLin.DisplayActionHandler;
using Dorvimex.SevenSouls;
using Dorvimex.SevenSouls.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Photon;
using System.Reflection;

public class ClientReplayBattleController : ClientBattleControllerBase
{
    /// <summary>
    /// Recorded actions wait here until DequeueReplayPIAToReal releases them into the live queue.
    /// </summary>
    public Queue<PlayerInputActionBase> replayPIAQueue = new Queue<PlayerInputActionBase>();
    
    public override bool IS_SYNCING
    {
        get { return false; }
    }
    
    public override bool ShouldShowUI()
    {
        return false;
    }
    
    public override EBattleConnectionType GetConnectionType()
    {
        return EBattleConnectionType.Local;
    }
    
    void Awake()
    {
        mInstance = this;
    }

    public void DequeueReplayPIAToReal()
    {
        bool nextWhenReplay = true;
        List<PlayerInputActionBase> tempPIAs = new List<PlayerInputActionBase>();
        // Releases nothing while live actions are still pending, so only one batch is in flight at
        // a time.
        if (playerInputActionQueue.Count > 0)
        {
            return;
        }

        // Keeps dequeuing while each dequeued action's getNextWhenReplay is true. For example, a
        // queue of A(true), B(false), C releases A and B and leaves C. A null entry ends the
        // batch.
        while (nextWhenReplay)
        {
            nextWhenReplay = false;
            PlayerInputActionBase pia = replayPIAQueue.Dequeue();
            if (pia != null)
            {
                nextWhenReplay = pia.getNextWhenReplay;
                tempPIAs.Add(pia);
            }
        }

        EnqueuePlayerInputActionList(tempPIAs);
    }

    public override void SetInputs(string yourAccountID)
    {
        base.SetInputs(yourAccountID);
        for (int i = 0; i < battleSetting.playerInfoList.Count; i++)
        {
            // The player whose account id matches is shown as self, and every other entry as
            // another player.
            if (battleSetting.playerInfoList[i].playerAccountId == yourAccountID)
            {
                inputTypes.Add(BattleInputType.Replay_Self);
            }
            else
            {
                inputTypes.Add(BattleInputType.Replay_OtherPlayer);
            }
        }
    }

    public override void InitHandler()
    {
        base.InitHandler();
        // Runs the same scan as the demo controller, but for direct subclasses of
        // ClientDAHandlerBase_Replay<T>; each new instance replaces the handler stored for T.
        var typelist = Assembly.GetAssembly(typeof(IDAHandlerBase)).GetTypes()
            .Where(myType =>
                myType.IsClass && !myType.IsAbstract &&
                myType.BaseType.IsGenericType &&
                myType.BaseType.GetGenericTypeDefinition() == typeof(ClientDAHandlerBase_Replay<>)
                    .GetGenericTypeDefinition());

        foreach (Type h in typelist)
        {
            Type genericType = h.BaseType.GetGenericArguments().First();
            var handler = (IDAHandlerBase) Activator.CreateInstance(h);
            handlerTable[genericType] = handler;
        }
    }
}
