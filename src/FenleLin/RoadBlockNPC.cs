/*
 * A roadblock NPC that stops a player who passes it. It emits a trigger action, removes itself at
 * the player's current slot coordinates, and sets the player's steps to 0, in that order.
 */
using System.Collections.Generic;
using UnityEngine;

using Dorvimex.Core.Utilities;
namespace FenleLin
{
    public class RoadBlockNPC : NPCBase
    {
        public override ENPCType npcType { get { return ENPCType.Roadblock; } }

        public RoadBlockNPC() { }


        public override List<DisplayActionBase> OnPlayerMoveThrough(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> tDAList = new List<DisplayActionBase>();
            TriggerNPCDA triggerNPC = new TriggerNPCDA(player.playerIndex, this, true);
            tDAList.Add(triggerNPC);
            NPCRemoveDA NPCremove = new NPCRemoveDA(player.currentSlot.x, player.currentSlot.y, npcID, ENPCRemoveMethod.Clear);
            tDAList.Add(NPCremove);
            ModifyStepDA modifyStepDa = new ModifyStepDA(player.playerIndex, 0,false);
            tDAList.Add(modifyStepDa);
            return tDAList;
        }
    }
}
