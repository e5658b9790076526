/*
 * Turns local player requests into input actions after checking them against the battle state.
 * Each request method first compares executor.controllerState with the state that kind of input
 * needs. It then builds the action for executor.ownPlayer and asks
 * executor.controller.CheckForcePIAction to validate it. Only on a general-success code does it
 * pass the action to HandleAction, which does nothing here and is overridden to deliver the
 * action. The out action is null when the state gate rejects the request, but it is set even when
 * the controller check fails.
 */
namespace FenleLin
{
    using Dorvimex.Game.GameOP;
    using Dorvimex.Game.Utilities;

    public class PlayerInputHandlerBase
    {
        /// <summary>
        /// Shared source of the controller, the current controller state and the owning player for
        /// every request.
        /// </summary>
        protected BattleInputExecutorBase executor;

        public PlayerInputHandlerBase(BattleInputExecutorBase executor)
        {
            this.executor = executor;
        }

        public GameOPResultCode RollDice(out RollDicePIAction action)
        {
            action = null;
            // Only the AcceptInputAction state allows a roll. Any other state returns
            // Battle_NotThisPlayersTurn without building an action.
            if (this.executor.controllerState != EBattleModelState.AcceptInputAction)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            action = new RollDicePIAction(executor.ownPlayer.playerIndex);
            GameOPResultCode resultCode = executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                // Switching to Running before handing the action on means a second RollDice call
                // is rejected until the controller state is set back to AcceptInputAction.
                executor.controllerState = EBattleModelState.Running;
                this.HandleAction(action);
            }
            return resultCode;
        }

        public GameOPResultCode BuyCardFromDeck(out BuyCardPIAction action)
        {
            action = null;
            if (this.executor.controllerState != EBattleModelState.AcceptInputAction)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            action = new BuyCardPIAction(executor.ownPlayer.playerIndex);
            GameOPResultCode resultCode = executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                this.HandleAction(action);
            }
            return resultCode;
        }

        public GameOPResultCode SellCardFromHands(int cardIndex, out SellCardPIAction action, bool isFromSlotDeck)
        {
            action = null;
            if (this.executor.controllerState != EBattleModelState.AcceptInputAction)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            action = new SellCardPIAction(this.executor.ownPlayer.playerIndex, cardIndex, isFromSlotDeck);
            GameOPResultCode resultCode = this.executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                this.HandleAction(action);
            }
            return resultCode;
        }

        public GameOPResultCode chooseDirectionPlayerInput(EDirection direction, out SelectDirectionPIAction action)
        {
            action = null;
            // Direction choices are accepted only in AcceptDirectionAction. The action targets
            // executor.settingDirectionTargetPlayer, which can be a different player from the one
            // choosing.
            if (this.executor.controllerState != EBattleModelState.AcceptDirectionAction)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            int playerIndex = this.executor.ownPlayer.playerIndex;
            int targetIndex = this.executor.settingDirectionTargetPlayer.playerIndex;
            action = new SelectDirectionPIAction(playerIndex, targetIndex, direction);
            GameOPResultCode resultCode = this.executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                this.HandleAction(action);
            }
            return resultCode;
        }

        public GameOPResultCode UseCard(UsingCardInput input, out UseCardPIAction action)
        {
            action = null;
            if (this.executor.controllerState != EBattleModelState.AcceptInputAction)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            int playerIndex = this.executor.ownPlayer.playerIndex;
            action = new UseCardPIAction(playerIndex, input);
            GameOPResultCode resultCode = this.executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                this.HandleAction(action);
            }
            return resultCode;
        }

        public GameOPResultCode UseActiveSkill(UsingCardInput input, out UseActiveSkillPIAction action)
        {
            action = null;
            if (this.executor.controllerState != EBattleModelState.AcceptInputAction)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            action = new UseActiveSkillPIAction(this.executor.ownPlayer.playerIndex, input);
            GameOPResultCode resultCode = this.executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                this.HandleAction(action);
            }
            return resultCode;
        }

        public GameOPResultCode buildWonder(int wonderIndex, EWonderType wonderType, int level, out ConstructWonderPIAction action)
        {
            action = null;
            // Building a wonder has its own state, AcceptBuildingWonder, separate from ordinary
            // input.
            if (this.executor.controllerState != EBattleModelState.AcceptBuildingWonder)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            int playerIndex = this.executor.ownPlayer.playerIndex;
            // An Empty wonder type sets the fifth constructor flag to true; every other type
            // passes false there.
            if (wonderType == EWonderType.Empty)
            {
                action = new ConstructWonderPIAction(playerIndex, wonderIndex, wonderType, level, true, false);
            }
            else
            {
                action = new ConstructWonderPIAction(playerIndex, wonderIndex, wonderType, level, false, false);
            }
            GameOPResultCode resultCode = this.executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                this.HandleAction(action);
            }
            return resultCode;
        }

        public GameOPResultCode Concede(int concederIndex, out ConcedePIAction action)
        {
            action = null;
            if (this.executor.controllerState != EBattleModelState.AcceptInputAction)
            {
                return GameOPResultCode.Battle_NotThisPlayersTurn;
            }
            action = new ConcedePIAction(this.executor.ownPlayer.playerIndex);
            // Here the state becomes Running before the controller check, so it stays Running even
            // if the check fails.
            this.executor.controllerState = EBattleModelState.Running;
            GameOPResultCode resultCode = this.executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                this.HandleAction(action);
            }
            return resultCode;
        }

        public GameOPResultCode Discard(int cardIndex, out DiscardPIAction action, bool isFromSlotDeck)
        {
            action = null;
            // Discard has no controller-state gate, so CheckForcePIAction is the only check and
            // the request can be sent in any state.
            action = new DiscardPIAction(this.executor.ownPlayer.playerIndex, cardIndex, isFromSlotDeck);
            GameOPResultCode resultCode = this.executor.controller.CheckForcePIAction(action);
            if (resultCode.IsGeneralSuccsess())
            {
                this.HandleAction(action);
            }
            return resultCode;
        }

        /// <summary>
        /// The base version ignores the action; LocalPlayerInputHandler overrides it to enqueue the
        /// action on the controller.
        /// </summary>
        public virtual void HandleAction(PlayerInputActionBase playerAction)
        {
        }
    }
}
