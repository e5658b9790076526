/*
 * Rotates every player one place: player i moves to the slot that player i+1 held, and the last
 * player wraps to the first. Slots are snapshotted before any move, so every target is read from
 * the starting positions. useThisCard emits TeleportToPosDA actions and picks the new facing
 * either randomly or from the clock direction. PreExecuteAtModel writes currentSlot and
 * currentDirection directly and always uses the clock direction.
 */
using System;
using Dorvimex.Game;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    public class ChangePositionCard : AbstractRichCardBase
    {
        public ChangePositionCard() : base()
        {
            
        }

        /// <summary>
        /// Two random values are reserved, but only randomValues[1] is read, in the non-clockwise
        /// branch.
        /// </summary>
        public override int getRandomRequireCount()
        {
            return 2;
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> dabsToReturn = base.useThisCard(controller, input);
            List<MapGridSlot> playerCurrentSlots = new List<MapGridSlot>();
            foreach (PlayerBase p in controller.dataModel.players)
            {
                playerCurrentSlots.Add(p.currentSlot);
            }

            for (int i = 0; i < playerCurrentSlots.Count; i++)
            {
                // Wraps around: with 3 players, player 2 goes to player 0's slot.
                int targetSlotIndex = (i + 1) % playerCurrentSlots.Count;
                EDirection targetDirection = EDirection.Middle;
                if (!GameDefinitions.Instance.IS_CLOCKWISEMOVE)
                {
                    // Neighbour directions are sorted, so the random index maps to the same
                    // direction whatever order the dictionary yields. For example, 4 neighbours
                    // and 0.6 give floor(2.4) = 2, the third direction.
                    List<EDirection> availableDirectionList = playerCurrentSlots[targetSlotIndex].neighborSlot.Keys.ToList();
                    availableDirectionList.Sort();
                    int dirIndex = (int)Math.Floor(playerCurrentSlots[targetSlotIndex].neighborSlot.Count * input.randomValues[1]);
                    targetDirection = availableDirectionList[dirIndex];
                }
                else
                {
                    // The facing follows the moving player's own clock direction: it is the
                    // direction from the new slot toward its next slot that way.
                    MapGridSlot nextSlot = controller.dataModel.mapData.GetNextSlot(playerCurrentSlots[targetSlotIndex], controller.dataModel.players[i].currentClockDirection);
                    targetDirection = controller.dataModel.mapData.GetNeighborDirection(playerCurrentSlots[targetSlotIndex], nextSlot);
                }
                // players[i] and playerCurrentSlots[i] are paired by index, so the snapshot must
                // follow the same order as the players list.
                TeleportToPosDA telAction = new TeleportToPosDA(controller.dataModel.players[i].playerIndex, playerCurrentSlots[targetSlotIndex].x, playerCurrentSlots[targetSlotIndex].y, targetDirection, false, true);
                dabsToReturn.Add(telAction);
            }

            return dabsToReturn;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            List<MapGridSlot> playerCurrentSlots = new List<MapGridSlot>();
            foreach (PlayerBase p in battleModel.players)
            {
                playerCurrentSlots.Add(p.currentSlot);
            }

            for (int i = 0; i < playerCurrentSlots.Count; i++)
            {
                PlayerBase player = battleModel.players[i];
                int targetSlotIndex = (i + 1) % playerCurrentSlots.Count; 
                MapGridSlot targetSlot = playerCurrentSlots[targetSlotIndex];
                MapGridSlot nextSlot = battleModel.mapData.GetNextSlot(targetSlot, player.currentClockDirection);
                EDirection targetDirection = battleModel.mapData.GetNeighborDirection(targetSlot, nextSlot);

                // Targets come from the snapshot, so earlier assignments in this loop do not
                // change later targets.
                player.currentSlot = targetSlot;
                player.currentDirection = targetDirection;
            }
        }
    }
}
