/*
 * Hides the destination panel and refreshes the end-turn inputs. It then waits one frame plus 0.3
 * seconds before finishing.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class SomeoneTurnEndDAHandler : ClientDAHandlerBase<SomeoneTurnEndDA>
    {

        protected override IEnumerator ExecuteDAInternal(SomeoneTurnEndDA cmd, ClientBattleControllerBase controller)
        {
            WorldFlatUIManager.Instance.HidePanel<BattleDestinationPanel>();
            controller.RefreshInputs(EUIType.EndTurn);

            yield return null; //等待糖果item在Master.Update開始運作狀態表述

            yield return new WaitForSeconds(0.3f);
            FinishHandler(cmd);
        }
    }
}
