/*
 * Prepares the wonder-building choice after validating the character and the target sundry. It
 * sends an acknowledgement if the controller is syncing. After one fixed update it switches the
 * controller into wonder-building mode, restarts the turn timer with the action time and resumes
 * the countdown before finishing.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class SelectBuildWonderDAHandler : ClientDAHandlerBase<SelectBuildWonderDA>
    {
        protected override System.Collections.IEnumerator ExecuteDAInternal(SelectBuildWonderDA cmd, ClientBattleControllerBase controller)
        {
            BattleCharacter controllerChar = controller.GetCharacter(cmd.controllerPlayerIndex);
            if (controllerChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }

            SundryBehaviorBase sundry = controller.getSundry(cmd.targetWonderIndex);
            if (sundry == null)
            {
                throw new BattleDisplayException(this, "Cannot found Sundry");
            }

            if (controller.IS_SYNCING)
            {
                controller.SendAck();
            }

            yield return new WaitForFixedUpdate();
            controller.SetToAcceptWonderBuildingMode(cmd);
            controller.RefreshTurnTime(controller.GetActionTime());
            controller.ResumeCountDown();

            FinishHandler(cmd);
        }
    }
}
