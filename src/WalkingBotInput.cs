/*
 * Minimal bot that only moves: it rolls dice a tenth of a second after each action prompt, picks
 * every direction at random, and always declines wonder prompts with Empty at the current level.
 * Its actions are applied through LocalPlayerInputHandler.
 */
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WalkingBotInput : UnityBattleInputExecutorBase
{

    public override void WaitingAction()
    {
        base.WaitingAction();
        StartCoroutine(C_RollDice());

    }
    /// <summary>
    /// The short wait moves the roll to a later frame instead of rolling inside the prompt call
    /// itself.
    /// </summary>
    IEnumerator C_RollDice()
    {
        yield return new WaitForSeconds(0.1f);
        RollDice();
    }
    public override void SetData(PlayerBase ownPlayer, BattleController controller)
    {
        base.SetData(ownPlayer, controller);
        handler = new LocalPlayerInputHandler(this);
    }
    public override void WaitingDirectionInput(PlayerBase targetPlayer, List<EDirection> directions)
    {
        base.WaitingDirectionInput(targetPlayer, directions);

        if (targetPlayer == ownPlayer)
        {
            chooseRandomDirection(directions);
        }
        else
        {

            chooseRandomDirection(directions);

        }
    }
    public override void WaitingBuildWonder(PlayerBase targetPlayer, SelectBuildWonderDA da)
    {
        base.WaitingBuildWonder(targetPlayer, da);


        buildWonder(da.targetWonderIndex, EWonderType.Empty, da.originLevel);
    }

}
