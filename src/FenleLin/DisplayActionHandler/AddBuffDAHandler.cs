/*
 * Shows the on-character marker for a newly added buff and finishes the display action once that
 * marker is ready. Spirit-card buffs load a god figure with a round counter. Time and fatigue
 * bombs load a counter object, and the JohnJoe buff loads a plain object. Each of these goes
 * through DisplayerHandler with a callback that ends the handler. All other buff types finish at
 * once with no visual, and so do the spirit and bomb types when SHOW_POSSESS_BUFF is off.
 */
using System.Collections;
using Dorvimex.Core.Libraries;
using FenleLin;
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    public class AddBuffDAHandler : ClientDAHandlerBase<AddBuffDA>
    {

        protected override IEnumerator ExecuteDAInternal(AddBuffDA cmd, ClientBattleControllerBase controller)
        {
            // Yields once before touching the model or UI, so the rest runs on the coroutine's
            // next step.
            yield return null;
            controller.RefreshInputs(EUIType.Info);
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            BattleCharacter character = controller.GetCharacter(player.playerIndex);
            // Example: a spirit-card buff with SHOW_POSSESS_BUFF off skips this branch and the
            // bomb branch, matches none of the later types, and reaches the final else, which
            // finishes immediately.
            if (cmd.buff.BuffType == EBuffType.SpiritCard && GameDefinitions.Instance.SHOW_POSSESS_BUFF)
            {
                var godBuff = cmd.buff as GodBuffBase;
                string pathName = string.Format("PossessGod{0}", godBuff.godKey.ToString());
                // Passed to ShowPossessGod as its completion callback. The counter is turned to
                // match the Spine billboard's flip and set to the buff's RoundCount. FinishHandler
                // runs whether or not the entry is found, so a missing entry only logs.
                var onPossessShown = new System.Action(() =>
                {
                    if (character.PossessBuffs.ContainsKey(cmd.buffId))
                    {
                        var possessGod = character.PossessBuffs[cmd.buffId] as PossessGodBase;
                        possessGod.SetCountNumberDirection((character as SpineBattleCharacter).spineBillboard.isFlip);
                        possessGod.SetCountNumSprite(cmd.buff.RoundCount);
                        character.SetPossessGodOrder();
                    }
                    else
                    {
                        DorvimexLogger.LogError("add buff error");
                    }
                    FinishHandler(currentAction);
                });
                DisplayerHandler.Instance.ShowPossessGod(pathName, character, cmd.buffId, null, onPossessShown);
            }
            else if ((cmd.buff.BuffType == EBuffType.TimeBomb || cmd.buff.BuffType == EBuffType.FatigueBomb) && GameDefinitions.Instance.SHOW_POSSESS_BUFF)
            {
                // Drops any marker already stored under this buffId before showing a new one, so
                // re-adding a bomb replaces the old object rather than keeping both.
                if (character.PossessBuffs.ContainsKey(cmd.buffId))
                {
                    var possessGod = character.PossessBuffs[cmd.buffId] as PossessBombTime;
                    possessGod.RemoveGameObj(null);
                    character.PossessBuffs.Remove(cmd.buffId);
                }
                // A fatigue bomb keeps stepCount at 0, so its counter shows 0; only a time bomb
                // reads stepCount from the buff.
                var stepCount = 0;
                if (cmd.buff.BuffType == EBuffType.TimeBomb)
                {
                    stepCount = (cmd.buff as TimeBombBuff).stepCount;
                }
                // The resource path is the enum name itself, for example TimeBomb or FatigueBomb.
                string pathName = cmd.buff.BuffType.ToString();
                var onPossessShown = new System.Action(() =>
                {
                    if (character.PossessBuffs.ContainsKey(cmd.buffId))
                    {
                        var possessGod = character.PossessBuffs[cmd.buffId] as PossessBombTime;
                        possessGod.SetCountNumberDirection((character as SpineBattleCharacter).spineBillboard.isFlip);
                        possessGod.SetCountNumSprite(stepCount);
                    }
                    else
                    {
                        DorvimexLogger.LogError("add buff error");
                    }
                    FinishHandler(currentAction);
                });
                DisplayerHandler.Instance.ShowPossessNoAnimObj(pathName, character, cmd.buffId, null, onPossessShown);
            }
            else if (cmd.buff.BuffType == EBuffType.JohnJoe)
            {
                // Uses the same replace-then-show order as the bomb branch; the callback here only
                // finishes, since there is no counter to set.
                if(character.PossessBuffs.ContainsKey(cmd.buffId))
                {
                    var possessGod = character.PossessBuffs[cmd.buffId] as PossessJohnJoe;
                    possessGod.RemoveGameObj(null);
                    character.PossessBuffs.Remove(cmd.buffId);
                }
                string pathName = cmd.buff.BuffType.ToString();
                var onPossessShown = new System.Action(() =>
                {
                    FinishHandler(currentAction);
                });
                DisplayerHandler.Instance.ShowPossessNoAnimObj(pathName, character, cmd.buffId, null, onPossessShown);
            }
            else if (cmd.buff.BuffType == EBuffType.Freeze)
            {
                // Freeze, SleepWalk, ControlRelated and every other type show nothing here and
                // finish on the spot.
                FinishHandler(currentAction);
            }
            else if (cmd.buff.BuffType == EBuffType.SleepWalk)
            {
                FinishHandler(currentAction);
            }
            else if (cmd.buff.BuffType == EBuffType.ControlRelated)
            {
                FinishHandler(currentAction);
            }
            else
            {
                FinishHandler(currentAction);
            }
        }
    }
}
