/*
 * Activates the spirit-card god figure stored for this buffId on the player's character, and logs
 * an error if none is stored. Other buff types only finish.
 */
using System.Collections;
using FenleLin;
using UnityEngine;

namespace FenleLin.DisplayActionHandler
{
    public class GodActiveDAHandler : ClientDAHandlerBase<GodActiveDA>
    {
        protected override IEnumerator ExecuteDAInternal(GodActiveDA cmd, ClientBattleControllerBase controller)
        {
            yield return null;
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            // Looks up the character through the static ClientBattleControllerBase.Instance rather
            // than the controller argument.
            BattleCharacter character = ClientBattleControllerBase.Instance.GetCharacter(player.playerIndex);
            if (cmd.buff.BuffType == EBuffType.SpiritCard)
            {
                if (character.PossessBuffs.ContainsKey(cmd.buffId))
                {
                    var possessGod = character.PossessBuffs[cmd.buffId] as PossessGodBase;
                    possessGod.Active(null);
                    Debug.Log("possess god " + cmd.buff.GetType() + 	" Active");
                }
                else
                {
                    Debug.LogError("possess god " + cmd.buff.GetType() + 	" active error");
                }
            }
            // Reached on every path, including the error log, so the action ends even when no
            // figure is found.
            FinishHandler(currentAction);
        }
    }
}
