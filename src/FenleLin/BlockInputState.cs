/*
 * Blocks input outside the player's action turn. The constructor cancels any drag still in
 * progress, disables dice and skill cards, stops the turn timer, hides popups and resets the
 * fat-finger camera. Drag, pointer and Update handlers do nothing, while discarding stays
 * available.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin
{
    /// <summary>
    /// 玩家非行動回合時的處理狀態
    /// </summary>
    public class BlockInputState : BattleInputPanel1StateBase
    {


        public BlockInputState(BattleInputPanel1 Panel) : base(Panel)
        {

            // The drag callbacks below do nothing, so a card still being dragged is sent back to
            // the hand and its highlights are cleared here.
            if (Panel.currentUsingCard != null)
            {
                Panel.currentUsingCard.ResetPosition();
                Panel.currentUsingCard = null;
                ResetAllSlots();
                Panel.RefreshUI(EUIType.Hands);
            }

            isDragging = false;

            Panel.SetDice(false);
            Panel.SetSkillCard(false);

            Panel.turnTimerObject.StopCountdown();
            Panel.popupInfoPanel.HideAllPanel();

            if (Camera.main.GetComponent<FatFingerCamera>().isFatFingerWorking)
            {
                Camera.main.GetComponent<FatFingerCamera>().ResetCamera();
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

        public override void OnPointerHold(BattleCard1 cardBeh)
        {
        }

        public override void OnPointerUp(BattleCard1 cardBeh)
        {
        }

        public override void Update()
        {

        }

        public override void OnDiscardSelected(int idx)
        {
            base.OnDiscardSelected(idx);
            // Discarding works even in this blocked state; the result is only logged.
            GameOPResultCode resultCode = Panel.inputExecutor.Discard(idx, false);
            DorvimexLogger.LogError("resultCode = " + resultCode);
        }
    }
}
