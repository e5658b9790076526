/*
 * A fire trap that damages any player passing through it and expires after a set number of its
 * owner's turn starts. The same DamageData instance is handed to every damage action, so changes
 * made to it later show up in all of them.
 */
using System.Collections.Generic;
using UnityEngine;

using Dorvimex.Core.Utilities;

namespace FenleLin
{
    public class TrapFireModifyNPC : NPCBase
    {
        public DamageData damageData;
        public int aliveTurns;

        public TrapFireModifyNPC(DamageData damageData, int aliveTurns = 3)
        {
            this.damageData = damageData;
            this.aliveTurns = aliveTurns;
        }

        public override ENPCType npcType { get { return ENPCType.TrapFire; } }

        public override List<DisplayActionBase> OnTurnStart(MapGridSlot currentPos, BattleModel model, int ownerPlayerId)
        {
            // The countdown runs only on matching turns: an ownerless trap counts when
            // ownerPlayerId is negative, and an owned trap counts on its owner's turn. Example:
            // aliveTurns 3 clears on the third matching turn start, and no base turn-start actions
            // are returned on that turn.
            if (ownerPlayer == null && ownerPlayerId < 0 || ownerPlayer != null && ownerPlayer.playerIndex == ownerPlayerId)
            {
                aliveTurns--;
                if (aliveTurns <= 0)
                {
                    return OnNPCClear(currentPos, model);
                }
            }
            return base.OnTurnStart(currentPos, model, ownerPlayerId);
        }
        public override List<DisplayActionBase> OnPlayerMoveThrough(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> tDAList = new List<DisplayActionBase>();
            ReceiveDamageDA receiveDamage = new ReceiveDamageDA(player.playerIndex, damageData, string.Empty);
            tDAList.Add(receiveDamage);
            return tDAList;
        }

    }
}
