/*
 * Sets off an explosion centred on the targeted player's slot and chains it to every NPC in the
 * same area. UseActiveSkill adds a performance and groups the blast's own actions under a
 * Bomb_GroupDA at that slot. It then visits each area slot whose NPC is not flagged as removed:
 * bombs go through BombExplore, and other NPCs react through OnNPCExplosion. GetAllPossibleInput
 * offers inputs only when the opponent stands in the area around the current player.
 * PreExecuteAtModel repeats the damage and the chain without the performance or the grouping and
 * runs the actions on the model.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class LittleLemon_ChCard : CharacterActiveSkillCardBase
    {
        public LittleLemon_ChCard()
        {
        }

        /// <summary>
        /// Returns null when the skill is not usable. The target player must have a current slot,
        /// because both the blast and the chain are centred on it.
        /// </summary>
        public override List<DisplayActionBase> UseActiveSkill(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.UseActiveSkill(controller, input);
            if (!IsSkillUsable)
            {
                return null;
            }

            PlayerBase playerBase = controller.dataModel.getPlayer(input.targetPlayerIndex);




            //创建并初始化表演动作
            PerformanceDA performance = new PerformanceDA(playerBase.activeSkillCard.cardBaseExcel.ID, playerBase.playerIndex
                    , CharacterEvent.CardUseDefault,ESpecialEffect.FatigueBomb.ToString());
            // The performance is queued before any damage, so it comes first in the returned list.
            list.Add(performance);


            //下面是添加两个效果


            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                damageSource = EDamageSourceType.CharacterSkill,
                originValue = (int)cardLevelExcel.param1,
                casterIndex = input.casterIndex
            };



            // The blast uses param1 as its base damage, TriggerEvent.SmallBoom, and the target
            // player's index as the source.
            List<DisplayActionBase> action2 = ExplosionComputer.getExplosionDAList(controller.dataModel, playerBase.currentSlot,
                    EDirection.Middle, GetArea(),
                    damageData, TriggerEvent.SmallBoom, playerBase.playerIndex, true, false);

            // The blast's own actions go into one group at the blast's slot rather than being
            // added one by one.
            Bomb_GroupDA bomb_GroupDA = new Bomb_GroupDA(playerBase.currentSlot.x, playerBase.currentSlot.y, action2);

            list.Add(bomb_GroupDA);

            // The chain area uses the same centre and area as the blast.
            List<MapGridSlot> allowSlots = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, playerBase.currentSlot.GetCoordinate, EDirection.Middle, GetArea());

            //连环爆炸
            foreach (MapGridSlot slot2 in allowSlots)
            {
                //有炸弹直接爆炸
                if (slot2.slotNPC != null && slot2.slotNPC.hasRemoved == false)
                {
                    // Bombs are set off under the target player's index, not the caster's. Any
                    // other NPC handles the blast itself and may add actions.
                    if (slot2.slotNPC.GetNPCType() == ENPCType.BasicBomb || slot2.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        List<DisplayActionBase> action = ((BasicBombNPC)slot2.slotNPC).BombExplore(slot2, 
                            controller.dataModel, playerBase.playerIndex, true);
                        if (action != null)
                        {
                            list.AddRange(action);
                        }
                    }
                    else
                    {
                        List<DisplayActionBase> action = slot2.slotNPC.OnNPCExplosion(slot2, controller.dataModel);
                        if (action != null)
                        {
                            list.AddRange(action);
                        }
                    }
                }
               

            }

            return list;
        }

        /// <summary>
        /// The check is centred on the current player's slot, not on a target. An empty list means
        /// this card offers no input.
        /// </summary>
        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase playerBase = battleModel.getCurrentPlayer();
            PlayerBase opponent = battleModel.GetOpponentPlayer(playerBase.playerIndex);

            bool opponentInRange = false;
            List<MapGridSlot> allowSlots = MapDistanceComputer.GetAllowPosition(battleModel.mapData, playerBase.currentSlot.GetCoordinate, EDirection.Middle, GetArea());

            for (int i = 0; i < allowSlots.Count; i++)
            {
                // An opponent with no slot never counts as in range.
                if (opponent.currentSlot != null && allowSlots[i].GetCoordinate == opponent.currentSlot.GetCoordinate)
                {
                    opponentInRange = true;
                }
            }

            if (opponentInRange)
            {
                return base.GetAllPossibleInput(battleModel, usecardInput);
            }
            else
            {

                return new List<UsingCardInput>();
            }

        }

        /// <summary>
        /// Adds the blast's actions directly instead of grouping them and sets no damage source or
        /// performance. It then runs the same chain and executes every collected action in order on
        /// battleModel.
        /// </summary>
        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<DisplayActionBase> list = new List<DisplayActionBase>();


            PlayerBase player = battleModel.getPlayer(usecardInput.targetPlayerIndex);

            //下面是添加两个效果
            DamageData damageData = new DamageData
            {
                damageType = EDamageType.NormalDamage,
                originValue = (int)cardLevelExcel.param1,
                casterIndex = usecardInput.casterIndex
            };



            List<DisplayActionBase> action2 = ExplosionComputer.getExplosionDAList(battleModel, player.currentSlot,
                    EDirection.Middle, GetArea(),
                    damageData, TriggerEvent.SmallBoom, player.playerIndex, true, false);

            list.AddRange(action2);

            List<MapGridSlot> allowSlots = MapDistanceComputer.GetAllowPosition(battleModel.mapData, player.currentSlot.GetCoordinate, EDirection.Middle, GetArea());

            //连环爆炸
            foreach (MapGridSlot slot2 in allowSlots)
            {
                if (slot2.slotNPC != null && slot2.slotNPC.hasRemoved == false)
                {
                    if (slot2.slotNPC.GetNPCType() == ENPCType.BasicBomb || slot2.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        List<DisplayActionBase> action = ((BasicBombNPC)slot2.slotNPC).BombExplore(slot2,
                            battleModel, player.playerIndex, true);
                        if (action != null)
                        {
                            list.AddRange(action);
                        }
                    }
                    else
                    {
                        List<DisplayActionBase> action = slot2.slotNPC.OnNPCExplosion(slot2, battleModel);
                        if (action != null)
                        {
                            list.AddRange(action);
                        }
                    }
                }

            }

            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExcuteOutside(battleModel);
            }
        }
    }

}
