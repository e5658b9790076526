/*
 * Checks the player exists, waits one frame and starts the sub actions with an empty completion
 * callback. It then reports finished at once, so the dispatcher does not wait for those sub
 * actions.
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
    public class ReflectDamageDAHandler : ClientDAHandlerBase<ReflectDamageDA>
    {
        public ReflectDamageDAHandler() : base()
        {
        }

        protected override IEnumerator ExecuteDAInternal(ReflectDamageDA cmd, ClientBattleControllerBase controller)
        {
            PlayerBase player = controller.runtimeModel.getPlayer(cmd.playerIndex);
            if (player == null)
            {
                throw new BattleDisplayException(this, "Cannot found Character");
            }
   
            
            yield return null;
            BattleCharacter character = controller.GetCharacter(player.playerIndex);
            // The empty callback means sub action completions are counted, but nothing follows
            // from them.
            ExecuteAllSubDA(() =>
            {
                return;

            });

            FinishHandler(cmd);



        }
    }
 }
