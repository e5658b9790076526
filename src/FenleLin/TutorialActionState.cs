/*
 * Wraps the player's actions in a tutorial battle so that, while a forced action is pending, only
 * that action gets through. Each override asks GetForceAction, then either refuses through Refuse,
 * which shows a short message and returns the result code, or passes the call on to ActionState. A
 * drag refused in BeginDragging is remembered in refusedCard, so the following Dragging and
 * EndDragging calls for that card are swallowed and the card goes back to its place.
 */
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin
{
    /// <summary>
    /// 教學中玩家行動回合時的處理狀態
    /// The player's turn in a tutorial battle: while the tutorial forces an action
    /// (ClientTutorialFakeBattleController.CurrentForceAction), only that action can be started.
    /// Otherwise it is the normal ActionState.
    /// </summary>
    public class TutorialActionState : ActionState
    {
        /// <summary>
        /// Set only by a refused BeginDragging, and cleared by the next BeginDragging or by
        /// EndDragging of that card.
        /// </summary>
        private BattleCard1 refusedCard;

        public TutorialActionState(BattleInputPanel1 Panel) : base(Panel)
        {
        }

        public override GameOPResultCode RollDice()
        {
            ForcePIAction forceAction = GetForceAction();
            if (forceAction != null && forceAction.piaType != ETutorialPIAType.RollDice)
            {
                return Refuse(GameOPResultCode.BattleTutorial_WrongAction);
            }
            return base.RollDice();
        }

        public override GameOPResultCode BuyCardFromDeck()
        {
            // Buying from the deck is refused under any forced action, even a forced card use.
            if (GetForceAction() != null)
            {
                return Refuse(GameOPResultCode.BattleTutorial_WrongAction);
            }
            return base.BuyCardFromDeck();
        }

        public override void BeginDragging(BattleCard1 cardBeh)
        {
            refusedCard = null;
            // A card object without a card is ignored without calling the base. It leaves
            // refusedCard null, so later drag calls for it still reach the base.
            if (cardBeh.card == null)
            {
                return;
            }

            GameOPResultCode resultCode;
            if (!IsAllowedCard(cardBeh, out resultCode))
            {
                refusedCard = cardBeh;
                Refuse(resultCode);
                return;
            }
            base.BeginDragging(cardBeh);
        }

        public override void Dragging(BattleCard1 cardBeh)
        {
            if (cardBeh == refusedCard)
            {
                return;
            }
            base.Dragging(cardBeh);
        }

        public override void EndDragging(BattleCard1 cardBeh)
        {
            if (cardBeh == refusedCard)
            {
                refusedCard = null;
                // The refused card never reached the base drag, so it is only put back where it
                // was.
                cardBeh.ResetPosition();
                return;
            }
            base.EndDragging(cardBeh);
        }

        private ForcePIAction GetForceAction()
        {
            ClientTutorialFakeBattleController controller = ClientBattleControllerBase.Instance as ClientTutorialFakeBattleController;
            // Null outside a tutorial controller or when the controller is not forcing, which lets
            // every action through.
            if (controller == null || !controller.GetIsForceAction)
            {
                return null;
            }
            return controller.CurrentForceAction;
        }

        /// <summary>
        /// Whether the card may be dragged for the forced action.
        /// </summary>
        private bool IsAllowedCard(BattleCard1 cardBeh, out GameOPResultCode resultCode)
        {
            resultCode = GameOPResultCode.Success;

            ForcePIAction forceAction = GetForceAction();
            if (forceAction == null)
            {
                return true;
            }

            // Both skill kinds count as the skill, so an InactiveSkill card also passes a forced
            // UseActiveSkill.
            bool isSkill = cardBeh.runtimeType == EBattleCard1Type.ActiveSkill || cardBeh.runtimeType == EBattleCard1Type.InactiveSkill;

            if (forceAction.piaType == ETutorialPIAType.UseActiveSkill)
            {
                if (!isSkill)
                {
                    resultCode = GameOPResultCode.BattleTutorial_WrongAction;
                    return false;
                }
                return true;
            }

            if (forceAction.piaType == ETutorialPIAType.UseCard || forceAction.piaType == ETutorialPIAType.UseSlotDeckCard)
            {
                if (isSkill)
                {
                    resultCode = GameOPResultCode.BattleTutorial_WrongAction;
                    return false;
                }

                bool wantSlotDeck = forceAction.piaType == ETutorialPIAType.UseSlotDeckCard;
                bool isSlotDeck = cardBeh.runtimeType == EBattleCard1Type.Slot;
                // Both the place and isFromDeck must match the forced action before the card id is
                // checked: a hand card under a forced UseSlotDeckCard gives WrongDeck even with
                // the right id.
                if (wantSlotDeck != isSlotDeck || cardBeh.card.isFromDeck != forceAction.isFromDeck)
                {
                    resultCode = GameOPResultCode.BattleTutorial_WrongDeck;
                    return false;
                }
                if (cardBeh.card.cardBaseExcel.ID != forceAction.cardID)
                {
                    resultCode = GameOPResultCode.BattleTutorial_WrongCard;
                    return false;
                }
                return true;
            }

            // the tutorial waits for a dice roll: no card can be used
            resultCode = GameOPResultCode.BattleTutorial_WrongAction;
            return false;
        }

        private GameOPResultCode Refuse(GameOPResultCode resultCode)
        {
            string message;
            // The message comes from the panel's table, keyed by the code's name. It falls back to
            // the name itself when the table or its entry is missing.
            if (Panel.gameOPCodeDic == null || !Panel.gameOPCodeDic.TryGetValue(resultCode.ToString(), out message))
            {
                message = resultCode.ToString();
            }
            OverlapUIManager.Instance.ShowLifeTimeMessage(message, 1f);
            return resultCode;
        }
    }
}
