/*
 * Checks the player exists, waits one frame and starts the sub actions without waiting for them.
 * It then shows a "Resist" label over the player's head and reports finished in the same frame.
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
    public class ResistDamageDAHandler : ClientDAHandlerBase<ResistDamageDA>
    {
        public ResistDamageDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(ResistDamageDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            if (player == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }
            
            yield return null;
            // The empty callback means sub action completions are counted, but nothing follows
            // from them.
            ExecuteAllSubDA(() =>
            {
                return;

            });

            BattleCharacter character = controller.GetCharacter(player.playerIndex);
            DisplayerHandler.Instance.ShowValue(player.playerIndex, "Resist", 0.8f, character.headPos.transform.position, EWordType.Other);

            FinishHandler(cmd);



        }
    }


}
