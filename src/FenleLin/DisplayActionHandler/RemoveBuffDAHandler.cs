/*
 * Undoes the visuals of a removed buff on the player's character. Spirit-card, bomb and JohnJoe
 * buffs have their marker object destroyed and their PossessBuffs entry dropped. Freeze,
 * sleep-walk and control buffs reset the character's animation. The info UI is refreshed and the
 * action finishes in the same step.
 */
using System.Collections;
using FenleLin;

namespace FenleLin.DisplayActionHandler
{
    public class RemoveBuffDAHandler : ClientDAHandlerBase<RemoveBuffDA>
    {
        protected override IEnumerator ExecuteDAInternal(RemoveBuffDA cmd, ClientBattleControllerBase controller)
        {
            var player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            var character = controller.GetCharacter(player.playerIndex);
            if (cmd.buff.BuffType == EBuffType.SpiritCard)
            {
                if (character.PossessBuffs.ContainsKey(cmd.buffId))
                {
                    var possessGod = character.PossessBuffs[cmd.buffId] as PossessGodBase;
                    if (possessGod.GetType().IsSubclassOf(typeof(PossessGodGood)))
                    {
                        possessGod = possessGod as PossessGodGood;
                    }
                    else if (possessGod.GetType().IsSubclassOf(typeof(PossessGodBad)))
                    {
                        possessGod = possessGod as PossessGodBad;
                    }
                    // The object is removed before the dictionary entry. The remaining god figures
                    // are reordered only after the entry is gone.
                    possessGod.RemoveGameObj(null);
                    character.PossessBuffs.Remove(cmd.buffId);
                    character.SetPossessGodOrder();
                }
                else
                {
                    // A missing entry only logs with Debug.Log; the refresh and finish below still
                    // run.
                    UnityEngine.Debug.Log("remove possessGod error");
                }

            }
            else if (cmd.buff.BuffType == EBuffType.TimeBomb)
            {
                // Bomb and JohnJoe markers follow the same destroy-then-remove order, without
                // reordering the god figures.
                if (character.PossessBuffs.ContainsKey(cmd.buffId))
                {
                    var possessGod = character.PossessBuffs[cmd.buffId] as PossessBombTime;
                    possessGod.RemoveGameObj(null);
                    character.PossessBuffs.Remove(cmd.buffId);

                }
                else
                {
                    UnityEngine.Debug.Log("remove bombTime error");
                }
            }
            else if (cmd.buff.BuffType == EBuffType.FatigueBomb)
            {
                if (character.PossessBuffs.ContainsKey(cmd.buffId))
                {
                    var possessGod = character.PossessBuffs[cmd.buffId] as PossessFatigueBomb;
                    possessGod.RemoveGameObj(null);
                    character.PossessBuffs.Remove(cmd.buffId);

                }
                else
                {
                    UnityEngine.Debug.Log("remove bombTime error");
                }
            }
            else if (cmd.buff.BuffType == EBuffType.JohnJoe)
            {
                if (character.PossessBuffs.ContainsKey(cmd.buffId))
                {
                    var possessGod = character.PossessBuffs[cmd.buffId] as PossessJohnJoe;
                    possessGod.RemoveGameObj(null);
                    character.PossessBuffs.Remove(cmd.buffId);

                }
                else
                {
                    UnityEngine.Debug.Log("remove JohnJoe error");
                }
            }
            else if (cmd.buff.BuffType == EBuffType.Freeze)
            {
                // Freeze, SleepWalk and ControlRelated keep no stored marker here, so only the
                // animation state is reset.
                character.SetAnimDisFreeze();

            }
            else if (cmd.buff.BuffType == EBuffType.SleepWalk)
            {
                character.SetAnimDisSleepWalk();

            }
            else if (cmd.buff.BuffType == EBuffType.ControlRelated)
            {
                character.SetAnimNormalWalk();
            }
            // Runs for every buff type, including those that match no branch.
            controller.RefreshInputs(EUIType.Info);
            FinishHandler(cmd);

            yield return null;
        }
    }
}
