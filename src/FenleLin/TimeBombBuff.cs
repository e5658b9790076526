/*
 * A negative, step-based bomb buff. stepCount falls through TurnCountDown and on active passes,
 * and the bomb either moves to another player on the carrier's slot or explodes.
 * OnPlayerMoveThrough explodes at one remaining step and otherwise tries to pass with a decrement.
 * OnOtherPlayerPassBy passes without a decrement. An explosion damages the area around the carrier
 * on behalf of the original caster and sets off NPCs there. At turn end, once stepCount is zero or
 * less, the NPC on the carrier's slot explodes and the buff is removed.
 */
using System.Collections.Generic;
using System;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class TimeBombBuff : AbilityBuffBase
    {
        public int stepCount;
        protected int bombDamage;
        protected DistanceStruct areaDistanceStruct;
        public string special_case;

        /// <summary>
        /// Steps come from param1 and damage from param2 of the card's level row, so cardLevelExcel
        /// must be set. special_case stays null, which BombExplodeDA treats like empty.
        /// </summary>
        public TimeBombBuff(AbstractRichCardBase card, int casterIndex) : base()
        {
            this.stepCount = (int)card.cardLevelExcel.param1;
            this.bombDamage = (int)card.cardLevelExcel.param2;
            this.areaDistanceStruct = card.GetArea();

            buffType = EBuffType.TimeBomb;
            this.mBuffSustainRule = EBuffSustainRule.Step;
            this.casterIndex = casterIndex;
            this.utilityType = EBuffUtilityType.Negative;
        }

        /// <summary>
        /// Takes explicit values instead of card data; TransferToPS_TimeBombBuff uses it to carry
        /// the current state over.
        /// </summary>
        public TimeBombBuff(int stepCount, int bombDamage, int casterIndex, DistanceStruct area, string special_case = "") : base()
        {
            this.stepCount = stepCount;
            this.bombDamage = bombDamage;
            this.areaDistanceStruct = area;

            buffType = EBuffType.TimeBomb;
            this.mBuffSustainRule = EBuffSustainRule.Step;
            this.casterIndex = casterIndex;
            this.utilityType = EBuffUtilityType.Negative;
            this.special_case = special_case;
        }

        public override string ToString()
        {
            return string.Format("Buff = {0}, ID = {1}, turn count = {2}, Type = {3}", this.GetType().Name, buffId, stepCount, buffType.ToString());
        }

        public override List<DisplayActionBase> OnPlayerMoveThrough(BattleModel model)
        {
            var das = new List<DisplayActionBase>();
            // A spent bomb, at zero or fewer steps, does nothing on movement.
            if (stepCount <= 0)
            {
                return das;
            }

            // For example, stepCount 1 explodes on this move, while 3 tries to hand the bomb over.
            if (stepCount <= 1)
            {
                das.AddRange(this.BombExplodeDA(model));
            }
            else
            {
                das.AddRange(this.CheckDeliverBombDA(model, true));
            }

            return das;
        }

        /// <summary>
        /// Only decrements; reaching zero has no effect until OnTurnEnd or the next move checks it.
        /// </summary>
        public override void TurnCountDown()
        {
            stepCount -= 1;
        }

        /// <summary>
        /// Hands the bomb to the first other player on the same slot who has no TimeBomb, then
        /// stops. The copy is added to that player and this buff is removed, so the bomb moves
        /// rather than multiplies.
        /// </summary>
        protected virtual List<DisplayActionBase> CheckDeliverBombDA(BattleModel model, bool activelyPass)
        {
            var das = new List<DisplayActionBase>();
            foreach (var player in model.players)
            {
                if (player.currentSlot != null && player != buffCarrier.ownerPlayer)
                {
                    // 同地點且非自己本體
                    if (player.currentSlot == buffCarrier.ownerPlayer.currentSlot && !player.buffCarrier.CheckHasThisBuff(EBuffType.TimeBomb))
                    {
                        //trans buff itemValue
                        var transBuff = (TimeBombBuff)this.Clone();
                        // playerA step move to playerB do not substract the stepCount, only playerB move through trap need the substraction.
                        if (activelyPass)
                        {
                            // For example, with stepCount 3 an active pass gives the receiver 2,
                            // while a pass-by from OnOtherPlayerPassBy keeps 3.
                            transBuff.stepCount--;
                        }
                        var buffAddDA = player.buffCarrier.AddBuff(transBuff, model, player.playerIndex);
                        das.AddRange(buffAddDA);
                        var removeBuffDA = new RemoveBuffDA(buffCarrier.ownerPlayer.playerIndex, buffId);
                        das.Add(removeBuffDA);
                        break;
                    }
                }
            }

            return das;
        }

        public List<DisplayActionBase> BombExplodeDA(BattleModel model)
        {
            var das = new List<DisplayActionBase>();
            // The trigger name is "TimeBomb" unless special_case is non-empty.
            var triggerNpcDA = new TriggerNPCDA(buffCarrier.ownerPlayer.playerIndex, string.IsNullOrEmpty(special_case) ? "TimeBomb" : special_case, true);
            das.Add(triggerNpcDA);

            var changeDA = new ModifyStepDA(buffCarrier.ownerPlayer.playerIndex, 0, false);
            das.Add(changeDA);

            var damageData = new DamageData()
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.TimeBomb,
                originValue = bombDamage,
                casterIndex = casterIndex
            };

            // Area damage is centred on the carrier's slot, uses the caster stored in the buff,
            // and is grouped under a single bomb action at that slot.
            var explosionDAList = ExplosionComputer.getExplosionDAList(model, buffCarrier.ownerPlayer.currentSlot, EDirection.Middle, areaDistanceStruct, damageData, TriggerEvent.SmallBoom, casterIndex, false, false);
            var groupDA = new Bomb_GroupDA(buffCarrier.ownerPlayer.currentSlot.x, buffCarrier.ownerPlayer.currentSlot.y, explosionDAList);
            das.Add(groupDA);
			
			// NPC Explode
			var allowSlots = MapDistanceComputer.GetAllowPosition(model.mapData, buffCarrier.ownerPlayer.currentSlot.GetCoordinate, EDirection.Middle, areaDistanceStruct);
			foreach (var slot in allowSlots)
			{
				// The carrier's own slot is excluded here; its NPC is handled in OnTurnEnd. NPCs
				// already removed are skipped.
				if (slot != buffCarrier.ownerPlayer.currentSlot && slot.slotNPC != null && !slot.slotNPC.hasRemoved)
				{
					var npcDa = slot.slotNPC.OnNPCExplosion(slot, model);
					if(npcDa != null)
					{
						das.AddRange(npcDa);
					}
				}
			}
			
            return das;
        }

        public override List<DisplayActionBase> OnOtherPlayerPassBy(BattleModel model)
        {
            return CheckDeliverBombDA(model, false);
        }

        /// <summary>
        /// Builds the variant buff with the same remaining steps, damage, caster, area and special
        /// case.
        /// </summary>
        public PrincessSarah_TimeBombBuff TransferToPS_TimeBombBuff()
        {
            return new PrincessSarah_TimeBombBuff(stepCount, bombDamage, casterIndex, areaDistanceStruct, special_case);
        }

        public override List<DisplayActionBase> OnTurnEnd(BattleModel battleModel)
        {
            var das = new List<DisplayActionBase>();
            // BombExplodeDA does not remove the buff, so cleanup happens here once the count is
            // zero or below.
            if (stepCount <= 0)
            {
                var slot = buffCarrier.ownerPlayer.currentSlot;
                if (slot.slotNPC != null)
                {
                    var npcDa = slot.slotNPC.OnNPCExplosion(slot, battleModel);
                    if(npcDa != null)
                    {
                        das.AddRange(npcDa);
                    }
                }
                var removeBuffDA = new RemoveBuffDA(buffCarrier.ownerPlayer.playerIndex, buffId);
                das.Add(removeBuffDA);
            }
            return das;
        }

        public override string GetRealDesc(string desc, PlayerBase player)
        {
            // The description's {0} receives the remaining steps and {1} the bomb damage.
            return string.Format(desc,stepCount,bombDamage);
        }
    }
}
