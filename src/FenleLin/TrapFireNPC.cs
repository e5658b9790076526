/*
 * A fire trap that fires when a player stops on it and expires after a number of its owner's turn
 * starts. The trigger action is always emitted, while damage is added only when
 * MapDistanceComputer.isViablePosition accepts the player's coordinate for the trap's distance
 * rule. GetRealDesc fills a description with the turns left and the damage as it would currently
 * be computed.
 */
using System.Collections.Generic;
using UnityEngine;

using Dorvimex.Core.Utilities;

namespace FenleLin
{
    public class TrapFireNPC : NPCBase
    {
        public DamageData damageData;
        public DistanceStruct distanceStruct;
        public int aliveTurns;

        public TrapFireNPC(DamageData damageData,DistanceStruct distanceStruct, int aliveTurns = 3)
        {
            this.damageData = damageData;
            this.distanceStruct = distanceStruct;
            this.aliveTurns = aliveTurns;
        }

        public override ENPCType npcType { get { return ENPCType.TrapFire; } }

        public override List<DisplayActionBase> OnTurnStart(MapGridSlot currentPos, BattleModel model, int ownerPlayerId)
        {
            // Counts down only on owner-matching turns, as in the other traps. Reaching 0 returns
            // the clear actions instead of the base turn-start actions.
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

        public override List<DisplayActionBase> OnPlayerStayTriggerNPC(PlayerBase player, BattleModel model)
        {
            List<DisplayActionBase> tDAList = new List<DisplayActionBase>();
            MapGridSlot currentPos = player.currentSlot;
            TriggerNPCDA triggerNPC = new TriggerNPCDA(player.playerIndex, this, true);
            tDAList.Add(triggerNPC);
            // With no current slot, only the trigger action is returned.
            if (player.currentSlot != null)
            {
                var checkMapGridComputer = MapDistanceComputer.isViablePosition(model.mapData, currentPos.GetCoordinate, EDirection.Middle, distanceStruct, player.currentSlot.GetCoordinate);
                if (checkMapGridComputer)
                {
                    ReceiveDamageDA receiveDamage = new ReceiveDamageDA(player.playerIndex, damageData, string.Empty);
                    tDAList.Add(receiveDamage);
                }
            }

            return tDAList;
        }

        public override string GetRealDesc(string desc)
        {
            // Working on a clone keeps the preview from changing the stored damageData.
            DamageData realDamageData = damageData.Clone();
            if (ownerPlayer != null)
            {
                // An owner supplies its current attack ratios; without one, both are set to 100,
                // so the preview shows unamplified damage.
                realDamageData.attackPercentage = ownerPlayer.GetAllRatio().attackPercentage;
                realDamageData.baseAttackPercentage = ownerPlayer.GetAllRatio().baseAttackPercentage;
            }
            else
            {
                realDamageData.attackPercentage = 100f;
                realDamageData.baseAttackPercentage = 100f;
            }
            // Placeholder 0 receives the turns left and placeholder 1 the damage. Example: origin
            // 50 with both ratios at 100 and no defence settings shows 50.
            return string.Format(desc, aliveTurns, realDamageData.getFinalValue());
        }
    }
}
