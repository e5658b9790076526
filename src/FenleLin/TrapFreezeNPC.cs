/*
 * A freeze trap that acts when a player stops on it. It optionally deals damage and freezes the
 * player, unless the player's awake cards take its place, and then it explodes. Like the fire
 * traps, it counts down on its owner's turn starts and clears itself at zero. The range is fixed
 * at rectangle distance 0 in the constructor, and damageData may be null, in which case no damage
 * is dealt.
 */
using System.Collections.Generic;
using UnityEngine;

using Dorvimex.Core.Utilities;

namespace FenleLin
{
    public class TrapFreezeNPC : NPCBase
    {
        public DistanceStruct distanceStruct;
        public int aliveTurns;
        public int freezeTurns;
        public DamageData damageData;

        public TrapFreezeNPC(int freezeTurns, int aliveTurns = 3, DamageData damageData=null)
        {
            // A rectangle range of 0 limits the check to a single cell.
            this.distanceStruct = new DistanceStruct { rule = EDistanceRule.RectangleDistance, range = 0 };
            this.freezeTurns = freezeTurns;
            this.aliveTurns = aliveTurns;
            this.damageData = damageData;
        }

        public override ENPCType npcType { get { return ENPCType.TrapFreeze; } }

        public override List<DisplayActionBase> OnTurnStart(MapGridSlot currentPos, BattleModel model, int ownerPlayerId)
        {
            // Same owner-matching countdown as the fire traps; a trap that has expired returns
            // only its clear actions.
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
            if (player.currentSlot != null)
            {
                var checkMapGridComputer = MapDistanceComputer.isViablePosition(model.mapData, currentPos.GetCoordinate, EDirection.Middle, distanceStruct, player.currentSlot.GetCoordinate);

                if (checkMapGridComputer)
                {
                    List<DisplayActionBase> swapCardDAList;
                    // Without damage data, int.MinValue is passed as the source player instead of
                    // a caster index.
                    int sourcePlayerIndex = int.MinValue;
                    if (damageData != null) sourcePlayerIndex = damageData.casterIndex;
                    // This decides whether the freeze applies. The swap actions it outputs are
                    // appended at the very end, after the explosion.
                    var takePlaceWithCards = player.CheckAwakeCardTakePlace(sourcePlayerIndex, out swapCardDAList);
                    TriggerNPCDA triggerNPC = new TriggerNPCDA(player.playerIndex, this, true);
                    tDAList.Add(triggerNPC);
                    if (damageData != null)
                    {
                        ReceiveDamageDA receiveDamage = new ReceiveDamageDA(player.playerIndex, damageData, string.Empty);
                        tDAList.Add(receiveDamage);
                    }
                    // Only when no card takes its place does the player receive dice buff 0, a
                    // freeze buff and the freeze performance event. Example: freezeTurns 2 builds
                    // FreezeBuff(3).
                    if (!takePlaceWithCards)
                    {
                        //施加骰子buff-------------------------------
                        List<DiceBuff> dbs = new List<DiceBuff>();
                        dbs.Add(new DiceBuff(0));
                        tDAList.Add(new ApplyDiceBuffDA(player.playerIndex, dbs));
                        List<DisplayActionBase> addFreezenBuffSuccessDAList = player.buffCarrier.AddBuff(new FreezeBuff(freezeTurns + 1), model, int.MinValue, true);
                        tDAList.AddRange(addFreezenBuffSuccessDAList);
                        PerformanceDA performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.GetFreeze, null);
                        tDAList.Add(performanceDA);
                    }
                    // The explosion is emitted whether or not the freeze applied, but only when
                    // the position check passed.
                    tDAList.AddRange(OnNPCExplosion(player.currentSlot, model));
                    tDAList.AddRange(swapCardDAList);
                }
            }

            return tDAList;
        }

        /// <summary>
        /// Only placeholder 0 is filled, with the turns remaining.
        /// </summary>
        public override string GetRealDesc(string desc)
        {
            return string.Format(desc, aliveTurns);
        }
    }
}
