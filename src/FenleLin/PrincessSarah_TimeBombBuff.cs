/*
 * Changes how a time bomb behaves when Princess Sarah carries it. On the step where one step is
 * left, SafeBombExplodeDA replaces the base explosion. When she shares a slot with another player,
 * CheckDeliverBombDA hands over a plain TimeBombBuff. Both return display actions for the battle
 * to play, and both read the owner through buffCarrier.ownerPlayer and the damage, area and step
 * count kept by TimeBombBuff.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    /// <summary>
    /// A time bomb carried by Princess Sarah (her passive turns every time bomb she gets into this one).
    /// She handles bombs safely: when it goes off on her, the blast spares her and her allies and hits
    /// the other players in its area. When she passes it on, the other player gets a plain time bomb again.
    /// </summary>
    public class PrincessSarah_TimeBombBuff : TimeBombBuff
    {
        public PrincessSarah_TimeBombBuff(int stepCount, int bombDamage, int casterIndex, DistanceStruct area, string special_case)
            : base(stepCount, bombDamage, casterIndex, area, special_case)
        {
        }

        public override List<DisplayActionBase> OnPlayerMoveThrough(BattleModel model)
        {
            // At any other count the base TimeBombBuff handles the step.
            if (stepCount == 1)
            {
                return this.SafeBombExplodeDA(model);
            }
            return base.OnPlayerMoveThrough(model);
        }

        protected override List<DisplayActionBase> CheckDeliverBombDA(BattleModel model, bool activelyPass)
        {
            var das = new List<DisplayActionBase>();
            PlayerBase owner = buffCarrier.ownerPlayer;
            // Only the first other player found on the owner's slot gets the bomb, because of the
            // break; with nobody there the list comes back empty. Passing actively costs a step:
            // with stepCount 3 the receiver gets 2, otherwise 3.
            foreach (var player in model.players)
            {
                if (player.currentSlot != null && player != owner && player.currentSlot == owner.currentSlot)
                {
                    int passedStepCount = activelyPass ? stepCount - 1 : stepCount;
                    var transBuff = new TimeBombBuff(passedStepCount, bombDamage, casterIndex, areaDistanceStruct, special_case);
                    das.AddRange(player.buffCarrier.AddBuff(transBuff, model, player.playerIndex));
                    das.Add(new RemoveBuffDA(owner.playerIndex, buffId));
                    break;
                }
            }
            return das;
        }

        private List<DisplayActionBase> SafeBombExplodeDA(BattleModel model)
        {
            var das = new List<DisplayActionBase>();
            PlayerBase owner = buffCarrier.ownerPlayer;
            MapGridSlot bombSlot = owner.currentSlot;

            // An empty special case or plain "TimeBomb" falls back to this buff's own name.
            string triggerName = (string.IsNullOrEmpty(special_case) || special_case == "TimeBomb") ? this.name : special_case;
            das.Add(new TriggerNPCDA(owner.playerIndex, triggerName, true));
            das.Add(new ModifyStepDA(owner.playerIndex, 0, false));

            // The damage is credited to the carrier, and each player hit gets its own clone of it.
            var damageData = new DamageData()
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.TimeBomb,
                originValue = bombDamage,
                casterIndex = owner.playerIndex
            };

            // Smoke goes on every slot of the area around the carrier, whether or not anyone
            // stands there.
            var allowSlots = MapDistanceComputer.GetAllowPosition(model.mapData, bombSlot.GetCoordinate, EDirection.Middle, areaDistanceStruct);
            var explosionDAList = new List<DisplayActionBase>();
            foreach (var slot in allowSlots)
            {
                explosionDAList.Add(new CreateSmokeDA(slot.x, slot.y, TriggerEvent.SmallBoom));
            }
            foreach (var player in model.players)
            {
                // Players of the carrier's race are never hit, and that includes the carrier.
                if (player.currentSlot == null || player.info.belongRace == owner.info.belongRace)
                {
                    continue;
                }
                if (MapDistanceComputer.isViablePosition(model.mapData, bombSlot.GetCoordinate, EDirection.Middle, areaDistanceStruct, player.currentSlot.GetCoordinate))
                {
                    explosionDAList.Add(new ReceiveDamageDA(player.playerIndex, damageData.Clone()));
                }
            }
            das.Add(new Bomb_GroupDA(bombSlot.x, bombSlot.y, explosionDAList));

            // NPC Explode
            foreach (var slot in allowSlots)
            {
                // The bomb's own slot is skipped, and so is an NPC already removed; an NPC
                // reaction that comes back null adds nothing.
                if (slot != bombSlot && slot.slotNPC != null && !slot.slotNPC.hasRemoved)
                {
                    var npcDa = slot.slotNPC.OnNPCExplosion(slot, model);
                    if (npcDa != null)
                    {
                        das.AddRange(npcDa);
                    }
                }
            }

            return das;
        }
    }
}
