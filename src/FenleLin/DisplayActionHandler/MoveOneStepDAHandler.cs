/*
 * Animates a character one slot. It faces the given direction, snaps to the source slot, then
 * slides to the target over MOVE_TIME_FOR_ONE_SLOT seconds, one step per fixed update. At the end
 * it plays the target slot's step-on animation, snaps to the target, plays the move effect and
 * finishes after another fixed update.
 */
namespace FenleLin.DisplayActionHandler
{
    public class MoveOneStepDAHandler : ClientDAHandlerBase<MoveOneStepDA>
    {
        // 穿過一個格子花的秒數
        private const float MOVE_TIME_FOR_ONE_SLOT = 0.3f;

        protected override System.Collections.IEnumerator ExecuteDAInternal(MoveOneStepDA cmd, ClientBattleControllerBase controller)
        {
            BattleCharacter moveChar = controller.GetCharacter(cmd.playerIndex);
            if (moveChar == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }

            moveChar.SetRotation(cmd.direction);
            moveChar.SetToFenleLinPosition(cmd.fromSlot.x, cmd.fromSlot.y);
            moveChar.SetApproximationSpeed(1);

            float startTime = UnityEngine.Time.time;
            // The loop exits once the time is up, usually before ratio reaches exactly 1, so the
            // snap to the target slot below sets the final position. Example: at 0.15 seconds
            // ratio is 0.5, the midpoint.
            while (UnityEngine.Time.time < startTime + MOVE_TIME_FOR_ONE_SLOT)
            {
                float ratio = (UnityEngine.Time.time - startTime) / MOVE_TIME_FOR_ONE_SLOT;
                ratio = UnityEngine.Mathf.Clamp01(ratio);

                UnityEngine.Vector3 startPos = BattleDisplayUtilities.getPositionByGridSlot(cmd.fromSlot.x, cmd.fromSlot.y);
                UnityEngine.Vector3 endPos = BattleDisplayUtilities.getPositionByGridSlot(cmd.toSlot.x, cmd.toSlot.y);

                moveChar.transform.localPosition = startPos * (1.0f - ratio) + endPos * ratio;

                yield return new UnityEngine.WaitForFixedUpdate();
            }
            MapSlotBehavior slotBehavior = controller.GetDisplaySlot(cmd.toSlot.x, cmd.toSlot.y);
            if (slotBehavior != null)
            {
                slotBehavior.animation_PlayerStepOn();
            }

            moveChar.SetToFenleLinPosition(cmd.toSlot.x, cmd.toSlot.y);
            DisplayerHandler.Instance.SetEffect(Dorvimex.Game.Utilities.TriggerEvent.PlayerMove);
            yield return new UnityEngine.WaitForFixedUpdate();

            FinishHandler(cmd);
        }
    }
}
