/*
 * Puts the battle input panel into a passive state as soon as it is built. Any card being played
 * returns to its place, the slots are reset, the dice and skill card are turned off, popups close
 * and the camera zoom is undone. The three drag overrides then do nothing.
 */
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin
{
    /// <summary>
    /// 其他玩家回合時的處理狀態
    /// While another player acts: nothing can be played, but cards and board slots can still be looked at.
    /// </summary>
    public class WaitingOtherPlayersState : BattleInputPanel1StateBase
    {
        public WaitingOtherPlayersState(BattleInputPanel1 Panel) : base(Panel)
        {
            if (Panel.currentUsingCard != null)
            {
                Panel.currentUsingCard.ResetPosition();
                Panel.currentUsingCard = null;
                ResetAllSlots();
            }

            isDragging = false;

            Panel.SetDice(false);
            Panel.SetSkillCard(false);

            if (Panel.popupInfoPanel != null)
            {
                Panel.popupInfoPanel.HideAllPanel();
            }

            // Camera.main is null when no camera is tagged MainCamera, so the lookup is guarded
            // before reading its component.
            FatFingerCamera fatFinger = Camera.main != null ? Camera.main.GetComponent<FatFingerCamera>() : null;
            if (fatFinger != null && fatFinger.isFatFingerWorking)
            {
                fatFinger.ResetCamera();
            }
        }

        public override void BeginDragging(BattleCard1 cardBeh)
        {
        }

        public override void Dragging(BattleCard1 cardBeh)
        {
        }

        public override void EndDragging(BattleCard1 cardBeh)
        {
        }
    }
}
