/*
 * Runs an AI seat in an offline battle with the same decision logic as the connected AI executor,
 * but sends actions to LocalPlayerInputHandler instead of the server. Each action prompt either
 * rolls at once when the character cannot be controlled, or starts a coroutine that plans a card
 * combo with AIDecisionMaker, sends its first step and queues the rest. Coroutines also answer
 * direction and wonder prompts. The StoredInput and StoredCard queues live on the AIDecisionMaker
 * singleton, so whichever AI executor is prompted next reads any steps left in them.
 */
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class LocalAIBattleInput : UnityBattleInputExecutorBase
{
    public override void WaitingAction()
    {
        base.WaitingAction();

        Dorvimex.Core.Libraries.DorvimexLogger.LogError("AI-Think");
        // A character that cannot be controlled can only roll, and the roll is sent at once.
        if (!mOwnPlayer.buffCarrier.CheckAbleToControlChar())
        {
            RollDice();
            Dorvimex.Core.Libraries.DorvimexLogger.LogError("AI-Roll");
            FenleLin.AIDecisionMaker.Instance.ResetCopyTime();
            return;
        }

        // The local handler applies the result when the coroutine finishes, which may be frames
        // after this method returns.
        Action<PlayerInputActionBase> callBack = handler.HandleAction;
        StartCoroutine(UseCardRoutine(callBack));
    }
    public override void SetData(PlayerBase ownPlayer, BattleController controller)
    {
        base.SetData(ownPlayer, controller);
        handler = new LocalPlayerInputHandler(this);
    }
    public override void WaitingDirectionInput(PlayerBase targetPlayer, List<EDirection> directions)
    {
        base.WaitingDirectionInput(targetPlayer, directions);
        StartCoroutine(ChooseDirectionRoutine(targetPlayer, directions));
    }

    /// <summary>
    /// The base is not called, so the prompt never reaches a UI receiver.
    /// </summary>
    public override void WaitingBuildWonder(PlayerBase targetPlayer, SelectBuildWonderDA da)
    {
        StartCoroutine(SelectWonderRoutine(targetPlayer, da));
    }

    /// <summary>
    /// Fills ret through AIDecisionMaker, using the self method for this seat's player and the
    /// enemy method otherwise, then picks one entry of ret at random.
    /// </summary>
    private IEnumerator ChooseDirectionRoutine(PlayerBase targetPlayer, List<EDirection> directions)
    {

        List<EDirection> ret = new List<EDirection>();

        if (targetPlayer == ownPlayer)
        {
            yield return StartCoroutine(AIDecisionMaker.Instance.ChooseMaxValueDirectionForSelf(controller.dataModel, directions, ret));

        }
        else
        {
            yield return StartCoroutine(AIDecisionMaker.Instance.ChooseMinValueDirectionForEnemy(controller.dataModel, directions, ret));

        }
        int randomNubmer = Dorvimex.Core.Libraries.RandomGenerator.nextInt(0, ret.Count);
        ChooseDirection(ret[randomNubmer]);
    }

    /// <summary>
    /// Waits half a second. With no allowed type it answers Empty at originLevel. With one type, it
    /// upgrades only when the target has mana for originLevel + 1; for example, origin 1 checks the
    /// level 2 cost. With several types, it builds preferWonder at level 1, or a random allowed
    /// type if preferWonder is Empty.
    /// </summary>
    private IEnumerator SelectWonderRoutine(PlayerBase targetPlayer, SelectBuildWonderDA da)
    {
        yield return new WaitForSeconds(0.5f);
        controllerState = EBattleModelState.AcceptBuildingWonder;
        storeWonderBuild = da;

        if (da.allowWonderType.Count == 0)
        {
            buildWonder(da.targetWonderIndex, EWonderType.Empty, da.originLevel);
        }
        else if (da.allowWonderType.Count == 1)
        {


            int upgradeCost = WonderActionGetter.Instance.GetCostOfLevelUpWonder(da.originLevel + 1);
            if (targetPlayer.currentMana >= upgradeCost)
            {

                buildWonder(da.targetWonderIndex, da.allowWonderType[0], da.originLevel + 1);
            }
            else
            {
                //ไม่มีเงินจ่าย เลือกเสมอ
                buildWonder(da.targetWonderIndex, EWonderType.Empty, da.originLevel);
            }
        }
        else if (da.allowWonderType.Count > 1)
        {

            EWonderType targetType = AIDecisionMaker.Instance.AIPlayer.preferWonder;
            if (targetType == EWonderType.Empty)
            {
                int randomNubmer = Dorvimex.Core.Libraries.RandomGenerator.nextInt(0, da.allowWonderType.Count);
                targetType = da.allowWonderType[randomNubmer];

            }
            // This branch sends its action directly through the handler instead of through
            // buildWonder.
            PlayerInputActionBase action = (new ConstructWonderPIAction(targetPlayer.playerIndex, da.targetWonderIndex, targetType, 1, false, false));
            handler.HandleAction(action);
            

        }
    }


    private IEnumerator UseCardRoutine(Action<PlayerInputActionBase> callBack)
    {
        PlayerInputActionBase playerInput = null;
        // The candidate pool is the hand, plus the usable active skill card and the first card of
        // a non-empty slot deck.
        List<AbstractRichCardBase> hand = ownPlayer.cardControl.hands.Values.ToList();
        bool hasAction = false;
        if (ownPlayer.activeSkillCard.IsSkillUsable)
        {

            hand.Add(ownPlayer.activeSkillCard);
        }

        if (ownPlayer.slotDeck.deck.Count > 0)
        {
            hand.Add(ownPlayer.GetSlotDeckFirstCard());
        }
        // Queued steps of an earlier plan take priority; both queues are dequeued together so that
        // each input stays paired with its card.
        if (AIDecisionMaker.Instance.StoredInput.Count > 0)
        {
            //ดำเนินรายการต่อ
            UsingCardInput temp = AIDecisionMaker.Instance.StoredInput.Dequeue();
            AbstractRichCardBase tempCard = AIDecisionMaker.Instance.StoredCard.Dequeue();

            // Active skill cards need UseActiveSkillPIAction; any other card becomes a
            // UseCardPIAction.
            if (typeof(CharacterActiveSkillCardBase).IsAssignableFrom(tempCard.GetType()))
            {
                Dorvimex.Core.Libraries.DorvimexLogger.LogError("USE ACTIVEQQQ");
                var value = new UseActiveSkillPIAction(ownPlayer.playerIndex, temp);

                playerInput = value;
            }
            else
            {
                var value = new UseCardPIAction(ownPlayer.playerIndex, temp);
                playerInput = value;
            }
            hasAction = true;
        }
        else
        {
            List<List<AbstractRichCardBase>> availableCombo = AIDecisionMaker.Instance.GetListOfCardCombination(hand);
            bool hasThingsToDo = AIDecisionMaker.Instance.HasThingsToDo(availableCombo, this);

            if (hasThingsToDo)
            {
                List<DecisionResult> finalDecisions = new List<DecisionResult>();
                yield return StartCoroutine(AIDecisionMaker.Instance.GetListOfDecisionResult(finalDecisions, availableCombo, this));

                DecisionResult finalDecision = AIDecisionMaker.Instance.GetMaxValueInput(finalDecisions);

                bool shoudlPlay = AIDecisionMaker.Instance.ShouldPlayThisCombo(finalDecision);
                if (shoudlPlay)
                {
                    // With a DecisionCost of 4 and a manaPreserve of 1, the plan is played at 5
                    // mana, and at 4 mana the routine falls back to a roll.
                    if (finalDecision.DecisionCost + finalDecision.manaPreserve <= ownPlayer.currentMana)
                    {
                        Dorvimex.Core.Libraries.DorvimexLogger.LogError("Offset=" + finalDecision.PointOffset + " DO!");
                        UsingCardInput temp = finalDecision.ListOfActions[0];
                        AbstractRichCardBase tempCard = finalDecision.usedCard[0];
                        if (typeof(CharacterActiveSkillCardBase).IsAssignableFrom(tempCard.GetType()))
                        {
                            Dorvimex.Core.Libraries.DorvimexLogger.LogError("USE ACTIVE");
                            var value = new UseActiveSkillPIAction(ownPlayer.playerIndex, temp);

                            playerInput = value;
                        }
                        else
                        {
                            var value = new UseCardPIAction(ownPlayer.playerIndex, temp);
                            playerInput = value;
                        }
                        // A plan of two actions sends action 0 now and leaves one entry in each
                        // queue for the next action prompt.
                        for (int i = 1; i < finalDecision.ListOfActions.Count; i++)
                        {
                            AIDecisionMaker.Instance.StoredInput.Enqueue(finalDecision.ListOfActions[i]);
                            AIDecisionMaker.Instance.StoredCard.Enqueue(finalDecision.usedCard[i]);
                        }
                        hasAction = true;
                    }
                }
            }
        }
        // No queued step and no approved, affordable plan ends in a dice roll.
        if (!hasAction)
        {
            playerInput = new RollDicePIAction(ownPlayer.playerIndex);
            AIDecisionMaker.Instance.ResetCopyTime();
        }
        // The callback runs after a 0.2 second pause and one further frame.
        yield return new WaitForSeconds(0.2f);
        yield return null;
        callBack?.Invoke(playerInput);
        Dorvimex.Core.Libraries.DorvimexLogger.LogError("AI-RollorCard");
    }

}
