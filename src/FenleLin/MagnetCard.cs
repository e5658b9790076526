/*
 * Teleports the target player onto the caster's current slot, facing a direction picked from that
 * slot's neighbours. The card asks for exactly one random value, which decides the facing whenever
 * more than one direction is open.
 */
using System.Linq;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    //磁力卡
    public class MagnetCard : AbstractRichCardBase
    {
        public MagnetCard()
        {
        }

        public override int getRandomRequireCount()
        {
            return 1;
        }

        public override System.Collections.Generic.List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            System.Collections.Generic.List<DisplayActionBase> list = base.useThisCard(controller, input);

            PlayerBase currentPlayer = controller.dataModel.getPlayer(input.casterIndex);
            // The slot is looked up again from the map by the caster's x and y rather than by
            // using currentSlot itself.
            MapGridSlot slot = controller.dataModel.mapData.getSlot(currentPlayer.currentSlot.x, currentPlayer.currentSlot.y);

            EDirection randomDirection;
            System.Collections.Generic.List<EDirection> directionslist = slot.neighborSlot.Keys.ToList();
            // Sorting gives the directions a fixed order, so the same random value always selects
            // the same direction.
            directionslist.Sort();
            if (directionslist.Contains(currentPlayer.currentDirection))
            {
                // The player's current facing is excluded, so it is never chosen again.
                directionslist.Remove(currentPlayer.currentDirection);
            }

            //如果方向有兩個(可以退後)，以亂數決定
            if (directionslist.Count > 1)
            {
                // For example, with two directions and a random value of 0.7, floor(2 * 0.7) = 1
                // selects the second one.
                int index = (int)System.Math.Floor((float)directionslist.Count * input.randomValues[0]);
                randomDirection = directionslist[index];
            }
            else
            {
                randomDirection = directionslist[0];
            }


            TeleportToPosDA teleportToPosDA = new TeleportToPosDA(input.targetPlayerIndex, slot.x, slot.y, randomDirection, false, true);

            list.Add(teleportToPosDA);
            return list;
        }
    }
}
