/*
 * Runs a non-interactive arena preview battle: the controller reports a Demo connection, hides the
 * battle UI and gives every listed player a Demo input. StartGame builds fresh data and runtime
 * models, queues an arena-info input action, then always takes the asynchronous start because
 * IS_SYNCING is fixed to false. The camera is the base camera zoomed out by a fixed ratio, and
 * handler setup layers the Demo handler types over the base client handlers.
 */
using System;
using System.Linq;
using System.Reflection;
using Dorvimex.Core;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using FenleLin;
using FenleLin.DisplayActionHandler;
using UnityEngine;

public class ArenaInfoBattleController : ClientBattleControllerBase
{
    /// <summary>
    /// Multiplier on the camera's orthographic size; 1.3 shows 30% more of the map vertically than
    /// the base camera.
    /// </summary>
    private const float AREN_INFO_FOV_RATIO = 1.3f;

    public override bool IS_SYNCING
    {
        get { return false; }
    }

    public override EBattleConnectionType GetConnectionType()
    {
        return EBattleConnectionType.Demo;
    }

    public override bool ShouldShowUI()
    {
        return false;
    }

    private void Awake()
    {
        mInstance = this;
    }

    public override void SetInputs(string yourAccountID)
    {
        base.SetInputs(yourAccountID);

        // The base call destroys the old executors, but inputTypes itself is not cleared, so each
        // call appends another Demo entry per player.
        for (int i = 0; i < battleSetting.playerInfoList.Count; i++)
        {
            inputTypes.Add(BattleInputType.Demo);
        }
    }

    public override void StartGame()
    {
        startTime = TimeControl.GetNowTime();
        RefreshInputs(EUIType.GameStart);

        if (battleSetting == null || !battleSetting.isViable)
        {
            throw new DAExecuteExcetion(null, "init setting error, cannot start Game");
        }
        dataModel = new BattleModel {modelType = EBattleModelType.Data};
        dataModel.initModel();
        runtimeModel = new BattleModel {modelType = EBattleModelType.Runtime};
        runtimeModel.initModel();
        if (battleSetting.shouldShufflePlayers)
        {
        }
        gameLogHandler.StartGame();
        runtimeModel.modelState = EBattleModelState.Start;
        dataModel.modelState = EBattleModelState.Start;

        PlayerInputActionBase pia = new InitArenaInfoPIAction();
        // Enqueued unless the action is marked server-send-only and this instance is not the
        // server.
        if (!pia.IsServerSendOnly || 
            (pia.IsServerSendOnly && battleSetting.isServer))
        {
            EnqueuePlayerInputAction(pia);  
        }
        
        if (IS_SYNCING)
        {
            Sync_StartGame();
        }
        else
        {
            Async_StartGame();
        }
    }

    protected override Camera InitCamera()
    {
        Camera tempCam = InitCamera_Begin();
        // Runs after InitCamera_Begin has fitted the size to the screen ratio, so it scales that
        // result: a size of 5 becomes 6.5.
        tempCam.orthographicSize *= AREN_INFO_FOV_RATIO;
        InitCamera_After(tempCam);
        tempCam.GetComponentInChildren<MapSlotCamera>().MapSlotCam.clearFlags = CameraClearFlags.SolidColor;
        return tempCam;
    }

    public override void InitHandler()
    {
        base.InitHandler();
        Assembly finalAssembly = Assembly.GetAssembly(typeof(IDAHandlerBase));
        foreach (var v
            in finalAssembly.GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract &&
                                                        myType.BaseType.IsGenericType &&
                                                        myType.BaseType.GetGenericTypeDefinition() ==
                                                        typeof(ClientDAHandlerBase_Demo<>)
                                                            .GetGenericTypeDefinition()))
        {
            Type daType = v.BaseType.GetGenericArguments().First();
            IDAHandlerBase daHandlerBase = (IDAHandlerBase) Activator.CreateInstance(v);
            // The indexer replaces any handler the base pass registered for the same
            // display-action type, so the Demo handler wins instead of raising a duplicate-key
            // error.
            handlerTable[daType] = daHandlerBase;
        }
    }
}
