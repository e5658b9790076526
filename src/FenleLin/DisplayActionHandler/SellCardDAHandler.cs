/*
 * Refreshes the hand UI, plays the delete-card effect, starts the nested display actions with no
 * completion callback and finishes straight away.
 */
using System.Collections;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class SellCardDAHandler : ClientDAHandlerBase<SellCardDA>
    {
        protected override IEnumerator ExecuteDAInternal(SellCardDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;

            controller.RefreshInputs(EUIType.Hands);
            DisplayerHandler.Instance.SetEffect(TriggerEvent.CardDeck_DeleteCard);

            ExecuteAllSubDA();

            FinishHandler(cmd);
        }
    }
}
