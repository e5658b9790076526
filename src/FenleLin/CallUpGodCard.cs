/*
 * Takes one god NPC from the card's area near the target slot and applies its effect to the target
 * player. Which gods qualify depends on sides: checkUsing and useThisCard compare the races of
 * caster and target, while GetAllPossibleInput and PreExecuteAtModel test whether the target is
 * the current player. The "same side" case favours a positive godType and the other case a
 * negative one. Among qualifying gods, the ones closest to the target slot by squared distance are
 * kept, and the single random value picks among ties. checkUsing and useThisCard both refill the
 * shared godNPCBaseList through GetGodNPCBase.
 */
using System;
using Dorvimex.Game;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    public class CallUpGodCard : AbstractRichCardBase
    {
        /// <summary>
        /// Slots holding god NPCs found by the last GetGodNPCBase call. The list is cleared and
        /// refilled on every call, and useThisCard prunes it in place.
        /// </summary>
        private List<MapGridSlot> godNPCBaseList = new List<MapGridSlot>();
        
        public CallUpGodCard() : base()
        {
            
        }

        /// <summary>
        /// One random value is required; randomValues[0] breaks ties between equally close gods.
        /// </summary>
        public override int getRandomRequireCount()
        {
            return 1;
        }

        public override GameOPResultCode checkUsing(BattleController controller, UsingCardInput useCardInput)
        {
            GameOPResultCode resultCode = base.checkUsing(controller, useCardInput);
            if(resultCode.IsGeneralSuccsess() == false)
            {
                return resultCode;
            }

            // Refills godNPCBaseList from the area, oriented by the current player's direction.
            this.GetGodNPCBase(controller, useCardInput);
            
            PlayerBase currentPlayer = controller.dataModel.getPlayer(useCardInput.casterIndex);
            PlayerBase targetPlayer = controller.dataModel.getPlayer(useCardInput.targetPlayerIndex);
            bool hasAvalidGodNPCUnderCasting = false;

            // With the same race, only a positive godType qualifies; with different races, only a
            // negative one. A godType of 0 never qualifies here.
            if (currentPlayer.info.belongRace == targetPlayer.info.belongRace)
            {
                foreach (MapGridSlot m in this.godNPCBaseList)
                {
                    // The cast holds because GetGodNPCBase only adds slots whose NPC subclasses
                    // GodNPCBase.
                    GodNPCBase npc = (GodNPCBase)m.slotNPC;
                    if ((int)npc.godType > 0)
                    {
                        hasAvalidGodNPCUnderCasting = true;
                    }
                }
            }
            else
            {
                foreach (MapGridSlot m in this.godNPCBaseList)
                {
                    GodNPCBase npc = (GodNPCBase)m.slotNPC;
                    if ((int)npc.godType < 0)
                    {
                        hasAvalidGodNPCUnderCasting = true;
                    }
                }
            }

            if (hasAvalidGodNPCUnderCasting == false)
            {
                // Fails when the area holds no god of the required sign.
                return GameOPResultCode.BattleCard_CallUpGod_NoGodToInvite;
            }

            return GameOPResultCode.Success;
        }


        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);

            MapGridSlot targetSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
            // The area is oriented by the current player's direction, as in GetGodNPCBase;
            // GetAllPossibleInput and PreExecuteAtModel use Middle instead.
            EDirection currentDirection = controller.dataModel.getCurrentPlayer().currentDirection;
            List<MapGridSlot> slotsNeedToInflictDamage = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, targetSlot.GetCoordinate, currentDirection, this.GetArea());
            int minDist = int.MaxValue;
            List<MapGridSlot> potentialGodNPCList = new List<MapGridSlot>();
            
            // Rebuilds godNPCBaseList so the filtering below reflects the board at the time of
            // use.
            this.GetGodNPCBase(controller, input);
            PlayerBase currentPlayer = controller.dataModel.getPlayer(input.casterIndex);
            PlayerBase targetPlayer = controller.dataModel.getPlayer(input.targetPlayerIndex);

            // Iterates over a copy because gods of the wrong sign are removed from godNPCBaseList
            // inside the loop.
            foreach(MapGridSlot mgs in this.godNPCBaseList.ToArray())
            {
                GodNPCBase npc = (GodNPCBase)mgs.slotNPC;
                if (currentPlayer.info.belongRace == targetPlayer.info.belongRace)
                {
                    if ((int)npc.godType < 0)
                    {
                        this.godNPCBaseList.Remove(mgs);
                        continue;
                    }
                }
                else
                {
                    if ((int)npc.godType > 0)
                    {
                        this.godNPCBaseList.Remove(mgs);
                        continue;
                    }
                }
                // Keeps only the closest gods: a strictly smaller squared distance restarts the
                // list, and an equal one joins it. For example, distances 4, 1, 1 leave the last
                // two.
                int dist = MapDistanceComputer.GetDistanceSquare(targetSlot, mgs);
                if (dist < minDist)
                {
                    potentialGodNPCList.Clear();
                    minDist = dist;
                    potentialGodNPCList.Add(mgs);
                }
                else if (dist == minDist)
                {
                    potentialGodNPCList.Add(mgs);
                }
            }
            if (potentialGodNPCList.Count > 0)
            {
                // randomValues[0] is scaled to an index and is expected to lie in [0, 1). For
                // example, 3 tied gods and 0.7 give floor(2.1) = 2, the third god.
                int index = (int)Math.Floor(potentialGodNPCList.Count * input.randomValues[0]);
                MapGridSlot selectedGodSlot = potentialGodNPCList[index];
                // A Clear removal for the chosen god's slot is queued first, then its ApplyPossess
                // actions for the target player are appended.
                NPCRemoveDA removeDA = new NPCRemoveDA(selectedGodSlot.x, selectedGodSlot.y,selectedGodSlot.slotNPC.npcID,ENPCRemoveMethod.Clear);
                dabsToReturn.Add(removeDA);

                GodNPCBase npc = (GodNPCBase)selectedGodSlot.slotNPC;
                dabsToReturn.AddRange(npc.ApplyPossess(controller.dataModel.getPlayer(input.targetPlayerIndex), controller.dataModel));
            }
            return dabsToReturn;
        }

        /// <summary>
        /// Resets godNPCBaseList and adds every slot in the area, oriented by the current player's
        /// direction, whose NPC type is a strict subclass of GodNPCBase. An NPC whose type is
        /// exactly GodNPCBase does not match.
        /// </summary>
        private void GetGodNPCBase(BattleController controller, UsingCardInput input)
        {
            this.godNPCBaseList.Clear();
            MapGridSlot targetSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
            EDirection currentDirection = controller.dataModel.getCurrentPlayer().currentDirection;
            List<MapGridSlot> slotsNeedToInflictDamage = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, targetSlot.GetCoordinate, currentDirection, this.GetArea());
            foreach (MapGridSlot mgs in slotsNeedToInflictDamage)
            {
                if (mgs.slotNPC != null && mgs.slotNPC.GetType().IsSubclassOf(typeof(GodNPCBase)))
                {
                    this.godNPCBaseList.Add(mgs);
                }
            }
        }

        /// <summary>
        /// Returns the base inputs only when the closest gods in the Middle-oriented area pass the
        /// sign test for the target; otherwise it returns an empty list.
        /// </summary>
        public override List<UsingCardInput> GetAllPossibleInput(BattleModel battleModel, UsingCardInput usecardInput)
        {
            PlayerBase targetPlayer = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            
            MapGridSlot targetSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            List<MapGridSlot> allSlotInArea = MapDistanceComputer.GetAllowPosition(battleModel.mapData, targetSlot.GetCoordinate, EDirection.Middle, this.GetArea());
            int minDist = int.MaxValue;
            List<GodNPCBase> potentialGodNPCList = new List<GodNPCBase>();

            foreach (MapGridSlot mgs in allSlotInArea)
            {
                if (mgs.slotNPC != null && mgs.slotNPC.GetType().IsSubclassOf(typeof(GodNPCBase)))
                {                    
                    GodNPCBase npc = (GodNPCBase)mgs.slotNPC;
                    int dist = MapDistanceComputer.GetDistanceSquare(targetSlot, mgs);
                    if (dist < minDist)
                    {
                        potentialGodNPCList.Clear();
                        minDist = dist;
                        potentialGodNPCList.Add(npc);
                    }
                    else if (dist == minDist)
                    {
                        potentialGodNPCList.Add(npc);
                    }
                }
            }

            List<GodNPCBase> finalGodNPCList = new List<GodNPCBase>();
            // The side test here is whether the target is the current player. One wrong-signed god
            // among the closest ties clears the list and stops the loop, rejecting the whole set.
            // A godType of 0 passes in both branches.
            if (targetPlayer.playerIndex == battleModel.currentPlayerIndex)
            {
                for (int i = 0; i < potentialGodNPCList.Count; i++)
                {
                    GodNPCBase npc = potentialGodNPCList[i];
                    if ((int)npc.godType < 0) { finalGodNPCList.Clear(); break; }
                    else { finalGodNPCList.Add(npc); }
                }
            }
            else
            {
                for (int i = 0; i < potentialGodNPCList.Count; i++)
                {
                    GodNPCBase npc = potentialGodNPCList[i];
                    if ((int)npc.godType > 0) { finalGodNPCList.Clear(); break; }
                    else { finalGodNPCList.Add(npc); }
                }
            }
            if (finalGodNPCList.Count > 0)
            {
                return base.GetAllPossibleInput(battleModel, usecardInput);
            }
            else
            {
                return new List<UsingCardInput>();
            }
        }

        /// <summary>
        /// Applies the card straight to the model. It selects the closest gods with the same sign
        /// rule as GetAllPossibleInput, picks one with randomValues[0], runs its
        /// PreExecuteWhenTrigger for the target player, then empties its slot.
        /// </summary>
        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase targetPlayer = battleModel.getPlayer(usecardInput.targetPlayerIndex);

            MapGridSlot targetSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            List<MapGridSlot> allSlotInArea = MapDistanceComputer.GetAllowPosition(battleModel.mapData, targetSlot.GetCoordinate, EDirection.Middle, this.GetArea());
            int minDist = int.MaxValue;
            List<MapGridSlot> potentialGodNPCList = new List<MapGridSlot>();

            foreach (MapGridSlot mgs in allSlotInArea)
            {
                if (mgs.slotNPC != null && mgs.slotNPC.GetType().IsSubclassOf(typeof(GodNPCBase)))
                {
                    GodNPCBase npc = (GodNPCBase)mgs.slotNPC;
                    int dist = MapDistanceComputer.GetDistanceSquare(targetSlot, mgs);
                    if (dist < minDist)
                    {
                        potentialGodNPCList.Clear();
                        minDist = dist;
                        potentialGodNPCList.Add(mgs);
                    }
                    else if (dist == minDist)
                    {
                        potentialGodNPCList.Add(mgs);
                    }
                }
            }
            List<MapGridSlot> finalGodNPCSlotList = new List<MapGridSlot>();
            if (targetPlayer.playerIndex == battleModel.currentPlayerIndex)
            {
                for (int i = 0; i < potentialGodNPCList.Count; i++)
                {
                    GodNPCBase npc = (GodNPCBase)potentialGodNPCList[i].slotNPC;
                    if ((int)npc.godType < 0) { finalGodNPCSlotList.Clear(); break; }
                    else { finalGodNPCSlotList.Add(potentialGodNPCList[i]); }
                }
            }
            else
            {
                for (int i = 0; i < potentialGodNPCList.Count; i++)
                {
                    GodNPCBase npc = (GodNPCBase)potentialGodNPCList[i].slotNPC;
                    if ((int)npc.godType > 0) { finalGodNPCSlotList.Clear(); break; }
                    else { finalGodNPCSlotList.Add(potentialGodNPCList[i]); }
                }
            }

            // Uses the same index rule as useThisCard; finalGodNPCSlotList must be non-empty here,
            // or indexing it fails.
            int index = (int)Math.Floor(finalGodNPCSlotList.Count * usecardInput.randomValues[0]);
            MapGridSlot selectedGodSlot = finalGodNPCSlotList[index]; 
            GodNPCBase god = (GodNPCBase)selectedGodSlot.slotNPC;

            god.PreExecuteWhenTrigger(battleModel, targetPlayer.playerIndex);

            // The slot is emptied after the trigger, so the god is no longer on the model's map.
            selectedGodSlot.slotNPC = null;
        }
    }
}
