/*
 * After a card is played, refreshes the player UI and finishes after a fixed 0.1-second pause.
 */
using System.Collections;
using Dorvimex.Game.Data;
using Dorvimex.Game.Utilities;
using FenleLin.DisplayActionHandler;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class PlayCardDAHandler : ClientDAHandlerBase<PlayCardDA>
    {
        protected override IEnumerator ExecuteDAInternal(PlayCardDA cmd, ClientBattleControllerBase controller)
        {
            controller.RefreshInputs(EUIType.Player);
            yield return new WaitForSeconds(0.1f);
            FinishHandler(cmd);
        }
    }
}
