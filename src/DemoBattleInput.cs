/*
 * Scripted opponent for demo battles that acts through LocalPlayerInputHandler without any
 * planning. After a random pause of two to three seconds it rolls dice on every action prompt,
 * picks directions at random, and answers wonder prompts by fixed rules.
 */
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DemoBattleInput : UnityBattleInputExecutorBase
{


    public override void WaitingAction()
    {
        base.WaitingAction();

        StartCoroutine(C_DelayAction(2f, 3f));
    }

    IEnumerator C_DelayAction(float min, float max)
    {
        yield return new WaitForSeconds(Dorvimex.Core.Libraries.RandomGenerator.nextFloat(min, max));

        if (!ownPlayer.buffCarrier.CheckAbleToControlChar())
        {
            RollDice();
            yield break;
        }

        bool hasAction = false;
        List<AbstractRichCardBase> hand = ownPlayer.cardControl.hands.Values.ToList();
        if (!hasAction)
        {
            RollDice();
        }

    }
    /// <summary>
    /// Actions are applied locally rather than sent to a server.
    /// </summary>
    public override void SetData(PlayerBase ownPlayer, BattleController controller)
    {
        base.SetData(ownPlayer, controller);
        handler = new LocalPlayerInputHandler(this);
    }

    /// <summary>
    /// A direction is chosen at random whether the target is this player or another one.
    /// </summary>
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

    /// <summary>
    /// Unlike the AI executors, this one calls the base first, so a UI receiver still sees the
    /// prompt. With no allowed type it keeps Empty at originLevel. With one type, it upgrades to
    /// originLevel + 1 if the target has the mana for that level. With several types, it builds a
    /// random allowed type at level 1.
    /// </summary>
    public override void WaitingBuildWonder(PlayerBase targetPlayer, SelectBuildWonderDA da)
    {
        base.WaitingBuildWonder(targetPlayer, da);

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
            int randomNubmer = Dorvimex.Core.Libraries.RandomGenerator.nextInt(0, da.allowWonderType.Count);
            buildWonder(da.targetWonderIndex, da.allowWonderType[randomNubmer], 1);


        }
    }

}
