using System;
using System.Collections.Generic;
#if DORVIMEX_DEBUG_LOG
using System.Diagnostics;
#endif
using System.Linq;
using Dorvimex.Core;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using FenleLin;
using FenleLin.DisplayActionHandler;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class AIUseBattleController : BattleController
{
    public static AIUseBattleController mInstance = null;
    public static AIUseBattleController Instance
    {
        get { return mInstance; }
    }

    public void ResumeGameOperation(Queue<PlayerInputActionBase> pastPIA)
    {
        QuickExecutePia(pastPIA);
    }
    
    private void QuickExecutePia(Queue<PlayerInputActionBase> pastPIA)
    {
#if DORVIMEX_DEBUG_LOG
        var totalStopwatch = Stopwatch.StartNew();
        long startTimeMs = 0;
#endif
        List<PlayerInputActionBase> pList = pastPIA.ToList();
#if DORVIMEX_DEBUG_LOG
        startTimeMs = totalStopwatch.ElapsedMilliseconds;
#endif
        for (int o = 0; o < pList.Count; o++)
        {
            PlayerInputActionBase p = pList[o];
            p.ExecuteAction(this);
#if DORVIMEX_DEBUG_LOG
            startTimeMs = totalStopwatch.ElapsedMilliseconds;
#endif
        }
        displayActionQueue.Clear();
    }

    public override void Init(
        Action<GameOverDA> OnGameOverDelegate = null,
        Action<string, EMissionRuleType, int, string> OnMissionProgress = null
    )
    {
        StoreAction_OnMissionProgress = OnMissionProgress;
        this.OnGameOverDelegate = OnGameOverDelegate;
        InitHandler();
        daHandlerRecorder.Initial(this);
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
    }

    protected override void ExecutePlayerInputAction(PlayerInputActionBase pia)
    {
        GameOPResultCode preCheck = GameOPResultCode.NotExcute;

        // 如果服务器的消息超前执行，让它进入等待系统消息的状态
        if (dataModel.modelState == EBattleModelState.AcceptInputAction)
        {
            dataModel.modelState = EBattleModelState.WaitingSystemAction;
        }
#if DORVIMEX_DEBUG_LOG
        DorvimexLogger.Log("Exec " + pia.GetType() +" check = "
                + dataModel.modelState + "/" + pia.AllowBreakState);
#endif
        if (dataModel.modelState == pia.AllowBreakState)
        {
            preCheck = pia.CheckAction(this);
        }
        else
        {
            preCheck = GameOPResultCode.BattlePIA_ErrorState;
        }

        if (preCheck.IsGeneralSuccsess())
        {
            if (battleSetting.shouldDetermineRandomValue)
            {
                // determine random value
                pia.DetermineRandomValue(this);
            }

            pia.ExecuteAction(this);
            pastPIAQueue.Enqueue(pia);
            AddPIAGameLog(pia);
        }
        else
        {
            string errorString = "Exec PIA fail = " + preCheck;
            if (preCheck == GameOPResultCode.BattlePIA_ErrorState)
            {
                errorString += "  <" + dataModel.modelState + "/" + pia.AllowBreakState + ">";
            }

            gameLogHandler.AddDirectLog(errorString);
        }

        FetchNextAction();
    }
}
