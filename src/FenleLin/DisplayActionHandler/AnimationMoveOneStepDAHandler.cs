/*
 * Moves a named walking animation object one grid slot, from the start to the end coordinates,
 * over 0.3 seconds. It first turns the object to face the neighbor direction that leads to the end
 * slot. Its position is then linearly interpolated once per fixed update, and the handler finishes
 * after one more fixed update.
 */
using UnityEngine;
using System.Collections;

namespace FenleLin.DisplayActionHandler
{
    public class AnimationMoveOneStepDAHandler : ClientDAHandlerBase<AnimationMoveOneStepDA>
    {
        private const float MOVE_TIME_FOR_ONE_SLOT = 0.3f;

        protected override System.Collections.IEnumerator ExecuteDAInternal(AnimationMoveOneStepDA cmd, ClientBattleControllerBase controller)
        {
            MapSlotBehavior start_slot = controller.GetDisplaySlot(cmd.startX, cmd.startY);
            MapSlotBehavior end_slot = controller.GetDisplaySlot(cmd.endX, cmd.endY);

            //Determine the direction
            EDirection direction = EDirection.Middle;
            // Scans the start slot's neighbors for the end slot. The direction stays Middle if the
            // end slot is not adjacent, and a later match overwrites an earlier one.
            foreach (var item in start_slot.SlotData.neighborSlot)
            {
                if (item.Value == end_slot.SlotData)
                {
                    direction = item.Key;
                }
            }

            GameObject lion = DisplayerHandler.Instance.GetWalkingAnimation(cmd.animationName);
            // If no walking animation exists under this name, nothing moves but the handler still
            // finishes.
            if (lion != null)
            {
                lion.GetComponent<SpineCaster>().SetRotation(direction);

                float startTime = Time.time;
                while (Time.time < startTime + MOVE_TIME_FOR_ONE_SLOT)
                {
                    // Example: 0.15 seconds in, ratio is 0.5 and the object sits midway between
                    // the two slot positions.
                    float ratio = (Time.time - startTime) / MOVE_TIME_FOR_ONE_SLOT;
                    ratio = UnityEngine.Mathf.Clamp01(ratio);

                    Vector3 startPos = BattleDisplayUtilities.getPositionByGridSlot(cmd.startX, cmd.startY);
                    Vector3 endPos = BattleDisplayUtilities.getPositionByGridSlot(cmd.endX, cmd.endY);

                    lion.transform.position = startPos * (1.0f - ratio) + endPos * ratio;

                    yield return new WaitForFixedUpdate();
                }
            }
            
            yield return new WaitForFixedUpdate();

            FinishHandler(currentAction);
        }
    }
}
