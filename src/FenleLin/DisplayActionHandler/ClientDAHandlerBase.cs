/*
 * Base for client-side display action handlers. ExecuteDA takes a generic action, casts it to T,
 * stores it and both controller views in fields, and runs the subclass coroutine ExecuteDAInternal
 * on the display controller. Subclasses call FinishHandler to report completion to the dispatcher.
 * They may run nested sub actions either all at once or one after another, each through a clone of
 * the handler registered for its type. Both sub action helpers share the counter and callback
 * fields, so one instance can drive only one batch at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using System;
using FenleLin;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.EntityData;

namespace FenleLin.DisplayActionHandler
{
    /// <summary>
    /// 這是輔助分派器，運行在播放端，讓一個動畫演出設定檔可以分派出一個動態的特效、動畫、或指令
    /// </summary>
    /// 
    public abstract class ClientDAHandlerBase<T> : DAHandlerBase<T, ClientBattleControllerBase> where T : DisplayActionBase
    {
        protected T currentAction;
        protected BattleController controller;
        protected ClientBattleControllerBase displayController;
        /// <summary>
        /// Completion callback supplied by the dispatcher. FinishHandler forwards to it, and
        /// nothing is reported while it is null.
        /// </summary>
        protected Action<DisplayActionBase> OnFinishDelegate;
        /// <summary>
        /// In parallel mode this counts sub actions that have finished. In sequential mode it is
        /// also the index of the sub action currently running. Each batch resets it to 0 and sets
        /// totalSubCount.
        /// </summary>
        protected int subCount;
        protected int totalSubCount;
        protected Action onFinishAllSubsDelegate;

        protected ClientDAHandlerBase()
        {
        }

        /// <summary>
        /// If the controller is not a ClientBattleControllerBase or the action is not a T, the cast
        /// throws into the catch. The catch only logs, so the dispatcher's finish callback is never
        /// invoked from here.
        /// </summary>
        public sealed override void ExecuteDA(DisplayActionBase action, BattleController controller, Action<DisplayActionBase> OnFinish)
        {
            try
            { 
                displayController = (ClientBattleControllerBase)controller;
                currentAction = (T)action;
                this.controller = controller;
                OnFinishDelegate = OnFinish;
                // The coroutine is hosted by the display controller component, so its lifetime is
                // tied to that component.
                displayController.StartCoroutine(this.ExecuteDAInternal(currentAction, displayController));
            }
            catch (Exception)
            {
                DorvimexLogger.LogError("Parsing Error at ClientDAHandlerBase");
            }
        }

        /// <summary>
        /// Default behaviour waits one frame and finishes; concrete handlers override this with
        /// their own presentation.
        /// </summary>
        protected virtual IEnumerator ExecuteDAInternal(T action, ClientBattleControllerBase controller)
        {
            yield return null;
            FinishHandler(action);
        }

        protected void FinishHandler(T action)
        {
            if (OnFinishDelegate != null)
            {
                OnFinishDelegate(action);
            }
        }

        protected void ExecuteAllSubDA(Action OnFinishSubs = null)
        {
            if (currentAction.subActions == null || currentAction.subActions.Count == 0)
            {
                OnFinishSubs?.Invoke();
                return;
            }
            onFinishAllSubsDelegate = OnFinishSubs;

            subCount = 0;
            totalSubCount = currentAction.subActions.Count;

            foreach (var subCmd in currentAction.subActions)
            {
                DorvimexLogger.Log("subCmd " + subCmd.GetType());
                if (controller.handlerTable.ContainsKey(subCmd.GetType()))
                {
                    // Each sub action runs on a Clone of the handler in the controller's table,
                    // with FinishOneSub as its callback. A sub action with no registered handler
                    // counts as finished at once. For example, with three subs of which one is
                    // unknown, the unknown one moves subCount to 1 immediately and the callback
                    // fires when the other two report, at 3.
                    controller.handlerTable[subCmd.GetType()].Clone().ExecuteDA(subCmd, controller, FinishOneSub);
                }
                else
                {
                    FinishOneSub(subCmd);
                }
            }
        }

        private void FinishOneSub(DisplayActionBase cmd)
        {
            subCount++;
            DorvimexLogger.Log(cmd.GetType() + ": " + subCount + " >= " + totalSubCount + "?");
            // With a null callback the reports are still counted, but nothing fires when the count
            // is reached.
            if (subCount >= totalSubCount && onFinishAllSubsDelegate != null)
            {
                onFinishAllSubsDelegate.Invoke();
            }
        }

        protected void SequentiallyExecuteAllSubDA(Action OnFinishSubs)
        {
            if (currentAction.subActions == null || currentAction.subActions.Count == 0)
            {
                OnFinishSubs?.Invoke();
                return;
            }
            onFinishAllSubsDelegate = OnFinishSubs;

            subCount = 0;
            totalSubCount = currentAction.subActions.Count;

            // Only the first sub action starts here. FetchNextSubAction starts each following one
            // when the previous one reports, so they run strictly in list order.
            var firstSubCmd = currentAction.subActions[subCount];
            DorvimexLogger.Log("subCmd " + firstSubCmd.GetType());
            if (controller.handlerTable.ContainsKey(firstSubCmd.GetType()))
            {
                controller.handlerTable[firstSubCmd.GetType()].Clone().ExecuteDA(firstSubCmd, controller, FetchNextSubAction);
            }
            else
            {
                FetchNextSubAction(firstSubCmd);
            }
        }

        private void FetchNextSubAction(DisplayActionBase cmd)
        {
            subCount++;
            // For 3 subs, the first two reports move subCount to 1 and 2 and launch indexes 1 and
            // 2. The third report makes it 3 and fires the batch callback.
            if (subCount >= totalSubCount)
            {
                onFinishAllSubsDelegate?.Invoke();
                return;
            }

            var subCmd = currentAction.subActions[subCount];
            DorvimexLogger.Log("subCmd " + subCmd.GetType());
            if (controller.handlerTable.ContainsKey(subCmd.GetType()))
            {
                controller.handlerTable[subCmd.GetType()].Clone().ExecuteDA(subCmd, controller, FetchNextSubAction);
            }
            else
            {
                // A type with no handler is skipped by recursing straight to the next index,
                // without waiting a frame.
                FetchNextSubAction(subCmd);
            }
        }
    }
}
