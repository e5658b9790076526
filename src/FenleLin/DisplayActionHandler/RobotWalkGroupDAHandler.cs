/*
 * Waits one frame, then creates a walking animation under the command's name at the start slot's
 * world position. It runs the sub-actions one after another. Once they all complete, it finishes
 * the action and destroys the animation by the same name.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class RobotWalkGroupDAHandler : ClientDAHandlerBase<RobotWalkGroupDA>
    {
        protected override IEnumerator ExecuteDAInternal(RobotWalkGroupDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;

            GameObject robot = DisplayerHandler.Instance.CreateWalkingAnimation(cmd.animationName);

            robot.transform.position = BattleDisplayUtilities.getPositionByGridSlot(cmd.startX, cmd.startY);

            SequentiallyExecuteAllSubDA(() =>
            {
                FinishHandler(currentAction);
                DisplayerHandler.Instance.DestroyWalkingAnimation(cmd.animationName);
            });
        }
    }
}
