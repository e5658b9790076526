/*
 * Wraps one player's battle input in a MonoBehaviour. SetData binds the player and the battle
 * controller and creates a LocalPlayerInputHandler. Each operation method then passes the call to
 * that handler and returns its GameOPResultCode, dropping the action object the handler hands back
 * through its out parameter. The Waiting* methods record in controllerState which kind of input
 * the battle now expects, along with the context for it. The two direction choosers act only while
 * that state is AcceptDirectionAction, and they switch it to Running afterwards. The refresh and
 * history methods are empty virtual hooks for derived executors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class BattleInputExecutorBase : MonoBehaviour
    {
        // model-controll
        protected PlayerBase mOwnPlayer;
        public PlayerBase ownPlayer
        {
            get
            {
                return this.mOwnPlayer;
            }
        }

        // controller-control
        protected BattleController mController;
        public BattleController controller
        {
            get
            {
                return this.mController;
            }
        }
        /// <summary>
        /// False in the base class; derived executors can override it.
        /// </summary>
        public virtual bool isSelf 
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Written by the Waiting* methods and by the two direction choosers. It is public, so
        /// outside code can also set it, and WaitingAction logs the value it replaces.
        /// </summary>
        public EBattleModelState controllerState;
        public PlayerInputHandlerBase handler;

        /// <summary>
        /// Set by WaitingDirectionInput together with storeDirections.
        /// </summary>
        public PlayerBase settingDirectionTargetPlayer;
        public SelectBuildWonderDA storeWonderBuild;
        public SelectDiscardDA discardDA;
        /// <summary>
        /// WaitingDirectionInput replaces this list rather than appending to it. It stores the
        /// caller's list object itself, so later changes to that list show through here.
        /// </summary>
        public List<EDirection> storeDirections = new List<EDirection>();

        /// <summary>
        /// Must run before any operation method: until it does, handler is null and every operation
        /// returns Battle_InputHasNotHandler. Calling it again replaces the handler with a new one
        /// bound to this executor.
        /// </summary>
        public virtual void SetData(PlayerBase ownPlayer, BattleController controller)
        {
            this.mOwnPlayer = ownPlayer;
            this.mController = controller;

            this.handler = new LocalPlayerInputHandler(this);
        }

        public virtual void WaitingAction()
        {
            // Logs the state being left, and only when a player is bound, before the switch to
            // AcceptInputAction.
            if(this.ownPlayer != null)
            {
                DorvimexLogger.Log("[" + this.ownPlayer.playerIndex + "] controllerState => " + this.controllerState);
            }
            this.controllerState = EBattleModelState.AcceptInputAction;
        }

        public virtual void WaitingDirectionInput(PlayerBase targetPlayer, List<EDirection> direction)
        {
            this.controllerState = EBattleModelState.AcceptDirectionAction;
            settingDirectionTargetPlayer = targetPlayer;
            storeDirections = direction;
        }

        public virtual void WaitingBuildWonder(PlayerBase targetPlayer, SelectBuildWonderDA da)
        {
            // Unlike WaitingDirectionInput, this keeps only the build data; targetPlayer is not
            // stored.
            this.controllerState = EBattleModelState.AcceptBuildingWonder;
            storeWonderBuild = da;
        }

        public virtual void WaitingDiscard(PlayerBase targetPlayer, SelectDiscardDA da)
        {
            this.controllerState = EBattleModelState.AcceptDiscard;
            this.discardDA = da;
        }

        /// <summary>
        /// Does nothing here; it is virtual so derived executors can react to UI refreshes, turn
        /// timers and history entries.
        /// </summary>
        public virtual void RefreshData(EUIType eUIType)
        {

        }

        public virtual void RefreshTurnTime(int playerIndex, float turnTime)
        {

        }

        public virtual void AddHistory(BattleHistory history)
        {

        }

        public GameOPResultCode RollDice()
        {
            // Every operation method follows this pattern. It returns Battle_InputHasNotHandler if
            // SetData has not run, otherwise it calls the matching handler method and returns that
            // method's result code, discarding the out action.
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }

            RollDicePIAction action = null;
            GameOPResultCode resultCode = this.handler.RollDice(out action);

            return resultCode;
        }

        public GameOPResultCode BuyCardFromDeck()
        {
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }

            BuyCardPIAction action = null;
            GameOPResultCode resultCode = this.handler.BuyCardFromDeck(out action);

            return resultCode;
        }

        public GameOPResultCode SellCardFromHands(int cardIndex, bool isFromSlotDeck = false)
        {
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }

            // This check runs before the handler is called: with isFromSlotDeck set, an empty slot
            // deck yields BattleCard_NoCardInSlotDeck. It reads ownPlayer, so the player passed to
            // SetData must not be null.
            if (isFromSlotDeck && this.ownPlayer.IsSlotDeckEmpty())
            {
                return GameOPResultCode.BattleCard_NoCardInSlotDeck;
            }

            SellCardPIAction action = null;
            GameOPResultCode resultCode = this.handler.SellCardFromHands(cardIndex, out action, isFromSlotDeck);

            return resultCode;
        }

        /// <summary>
        /// Low-level direction submission with no state check. ChooseDirection and
        /// chooseRandomDirection wrap it with the AcceptDirectionAction gate.
        /// </summary>
        public GameOPResultCode chooseDirectionPlayerInput(EDirection direction)
        {
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }

            SelectDirectionPIAction action = null;
            GameOPResultCode OPCode = this.handler.chooseDirectionPlayerInput(direction, out action);
            return OPCode;
        }

        public GameOPResultCode UseCard(UsingCardInput input)
        {
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }

            UseCardPIAction action = null;
            GameOPResultCode resultCode = this.handler.UseCard(input, out action);

            return resultCode;
        }

        public GameOPResultCode UseActiveSkill(UsingCardInput input)
        {
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }
            UseActiveSkillPIAction action = null;
            GameOPResultCode resultCode = this.handler.UseActiveSkill(input, out action);

            return resultCode;
        }

        public GameOPResultCode buildWonder(int wonderIndex, EWonderType wonderType, int level)
        {
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }

            ConstructWonderPIAction action = null;
            GameOPResultCode result = this.handler.buildWonder(wonderIndex, wonderType, level, out action);

            return result;
        }

        public GameOPResultCode Concede(int concederIndex)
        {
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }
            ConcedePIAction action = null;
            GameOPResultCode resultCode = this.handler.Concede(concederIndex, out action);

            return resultCode;
        }

        public GameOPResultCode Discard(int cardIndex, bool isFromSlotDeck = false)
        {
            if (this.handler == null)
            {
                return GameOPResultCode.Battle_InputHasNotHandler;
            }

            // Same slot-deck pre-check as in SellCardFromHands, with the same result code.
            if (isFromSlotDeck && this.ownPlayer.IsSlotDeckEmpty())
            {
                return GameOPResultCode.BattleCard_NoCardInSlotDeck;
            }

            DiscardPIAction action = null;
            GameOPResultCode resultCode = this.handler.Discard(cardIndex, out action, isFromSlotDeck);

            return resultCode;
        }

        public void ChooseDirection(EDirection direction)
        {
            // Ignored unless a direction is pending. The state becomes Running whatever code
            // chooseDirectionPlayerInput returns.
            if(!this.controllerState.Equals(EBattleModelState.AcceptDirectionAction))
            {
                return;
            }
            this.chooseDirectionPlayerInput(direction); 
            this.controllerState = EBattleModelState.Running;
        }

        public void chooseRandomDirection(List<EDirection> directions)
        {
            if (!this.controllerState.Equals(EBattleModelState.AcceptDirectionAction))
            {
                return;
            }

            // Same gate and state change as ChooseDirection, but the submitted direction is drawn
            // at random from the given list.
            EDirection direction = RandomGenerator.GetRandomOneElementFromList(directions);
            this.chooseDirectionPlayerInput(direction);
            this.controllerState = EBattleModelState.Running;
        }
    }
}
