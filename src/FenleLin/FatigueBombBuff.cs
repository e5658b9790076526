/*
 * A one-round buff built from a card's level data. At its owner's turn end it counts down, and
 * once the count reaches zero it sets off a square-area explosion centred on the owner's current
 * slot, then queues its own removal. The explosion's actions are wrapped in a Bomb_GroupDA. Every
 * NPC still present in the same area is then set off or notified, and their display actions are
 * appended in the order the slots are returned. Damage comes from param1 and the area size from
 * param2.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
namespace FenleLin
{
    public class FatigueBombBuff : AbilityBuffBase
    {
        private int bombDamage;

        private DistanceStruct areaDistanceStruct;

        public FatigueBombBuff(AbstractRichCardBase card, EBuffType _buffType)
        {
            bombDamage = (int)card.cardLevelExcel.param1;
            buffType = _buffType;
            // RectangleDistance with range param2 is used both for the explosion and for choosing
            // the slots whose NPCs react, so the two areas match.
            areaDistanceStruct = new DistanceStruct()
            {
                rule = EDistanceRule.RectangleDistance,
                range = (int)card.cardLevelExcel.param2,
            };
            // Starts at 1 so the first turn end drops it to 0 and triggers the explosion.
            roundCount = 1;
            utilityType = EBuffUtilityType.Positive;
        }

        public override List<DisplayActionBase> OnTurnEnd(BattleModel model)
        {
            List<DisplayActionBase> actions = new List<DisplayActionBase>();
            roundCount--;
            if (roundCount <= 0)
            {
                actions.AddRange(BombExplodeDA(model));
            }

            // The removal action is added on every turn end, whether or not the explosion fired,
            // and it comes after any explosion actions.
            actions.Add(new RemoveBuffDA(buffCarrier.ownerPlayer.playerIndex, buffId));

            return actions;
        }

        private List<DisplayActionBase> BombExplodeDA(BattleModel model)
        {
            List<DisplayActionBase> subDAList = new List<DisplayActionBase>();

            DamageData damage = new DamageData()
            {
                damageType = EDamageType.NormalDamage,
                originValue = bombDamage,
                casterIndex = buffCarrier.ownerPlayer.playerIndex,
            };

            // The explosion actions for the area around the owner's slot are grouped under one
            // Bomb_GroupDA placed at that slot's coordinates.
            List<DisplayActionBase> actionList = ExplosionComputer.getExplosionDAList(model, buffCarrier.ownerPlayer.currentSlot, EDirection.Middle, areaDistanceStruct, damage, TriggerEvent.SmallBoom, buffCarrier.ownerPlayer.playerIndex, true);
            Bomb_GroupDA bombGroupDA = new Bomb_GroupDA(buffCarrier.ownerPlayer.currentSlot.x, buffCarrier.ownerPlayer.currentSlot.y, actionList);
            subDAList.Add(bombGroupDA);

            List<MapGridSlot> affectSlotList = MapDistanceComputer.GetAllowPosition(model.mapData, buffCarrier.ownerPlayer.currentSlot.GetCoordinate, EDirection.Middle, areaDistanceStruct);
            foreach (MapGridSlot item in affectSlotList)
            {
                // Slots without an NPC, or whose NPC is already marked removed, are skipped.
                if (item.slotNPC != null && !item.slotNPC.hasRemoved)
                {
                    // BasicBomb and BombSuper are both cast to BasicBombNPC and chain-exploded
                    // with the owner as the source; any other NPC handles the blast through
                    // OnNPCExplosion.
                    if (item.slotNPC.GetNPCType() == ENPCType.BasicBomb || item.slotNPC.GetNPCType() == ENPCType.BombSuper)
                    {
                        List<DisplayActionBase> npcDAList = ((BasicBombNPC)item.slotNPC).BombExplore(item, model, buffCarrier.ownerPlayer.playerIndex, true);
                        // A null result from either path adds nothing.
                        if (null != npcDAList)
                        {
                            subDAList.AddRange(npcDAList);
                        }
                    }
                    else
                    {
                        List<DisplayActionBase> npcDAList = item.slotNPC.OnNPCExplosion(item, model);
                        if (null != npcDAList)
                        {
                            subDAList.AddRange(npcDAList);
                        }
                    }
                }
            }

            return subDAList;
        }

    }
}
