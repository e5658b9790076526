/*
 * Waits one frame, then runs every sub-action of the group. The bomb action is finished only from
 * the completion callback passed to ExecuteAllSubDA.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Core.Libraries;

namespace FenleLin.DisplayActionHandler
{
    public class Bomb_GroupDAHandler_Demo : ClientDAHandlerBase_Demo<Bomb_GroupDA>
    {

        protected override IEnumerator ExecuteDAInternal(Bomb_GroupDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;

            ExecuteAllSubDA(() =>
            {
                FinishHandler(cmd);
            });
        }
    }
}
