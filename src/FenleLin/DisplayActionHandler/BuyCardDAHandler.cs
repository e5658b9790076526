/*
 * After a card purchase, logs, refreshes the hand UI and plays the GetCard effect. It then waits
 * one coroutine step before finishing, without waiting for the effect.
 */
using System.Collections;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class BuyCardDAHandler : ClientDAHandlerBase<BuyCardDA>
    {
        protected override IEnumerator ExecuteDAInternal(BuyCardDA cmd, ClientBattleControllerBase controller)
        {
            DorvimexLogger.Log("====BUY Card refresh===");
            controller.RefreshInputs(EUIType.Hands);
            DisplayerHandler.Instance.SetEffect(TriggerEvent.GetCard);
            yield return null;
            FinishHandler(cmd);
        }
    }
}
