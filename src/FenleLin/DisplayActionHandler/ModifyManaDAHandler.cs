/*
 * Shows a mana change: a signed floating number over the character's head, with an optional pickup
 * sound. It then refreshes the money UI and runs sub actions, finishing when they have all
 * reported back.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Core;
using UnityEngine;
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin.DisplayActionHandler
{
    public class ModifyManaDAHandler : ClientDAHandlerBase<ModifyManaDA>
    {
        public ModifyManaDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(ModifyManaDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);

            Debug.Log(string.Format("Player {0} +{1} mana => {2} mana", cmd.playerIndex, cmd.displayManaValue, player.currentMana));
            BattleCharacter character = controller.GetCharacter(player.playerIndex);
            // The sign is built separately from the absolute value: -3 shows "-3", 5 shows "+5"
            // and 0 shows "+0".
            string sign = cmd.displayManaValue >= 0 ? "+" : "-";
            // IsAntiRob suppresses both the number and the sound; the UI refresh and sub actions
            // still run. The sound plays only for a positive gain with useSound set.
            if (!cmd.IsAntiRob)
            {
                DisplayerHandler.Instance.ShowValue(cmd.playerIndex, sign + Mathf.Abs(cmd.displayManaValue), 1f, character.headPos.transform.position, EWordType.Mana);
                if (cmd.displayManaValue > 0 && cmd.useSound)
                {
                    DisplayerHandler.Instance.SetEffect(TriggerEvent.GetFromSquare);
                }
            }
            controller.RefreshInputs(EUIType.Money);
            ExecuteAllSubDA(() =>
            {
                FinishHandler(cmd);
            });
            // Sub actions start before this yield, so with none present the action is reported
            // finished before the coroutine first yields.
            yield return null;
        }
    }
}
