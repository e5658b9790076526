/*
 * Turns the target player around on the track. With exactly two neighbouring slots, the new
 * direction is the one not currently faced; otherwise the caster is asked to pick among all
 * neighbour directions. PreExecuteAtModel skips the choice: it takes the first direction other
 * than the current one and flips the clockwise flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    public class TurnRoundCard : AbstractRichCardBase
    {
        public TurnRoundCard()
        {
        }

        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> list = base.useThisCard(controller, input);
            BattleModel dataModel = controller.dataModel;
            PlayerBase player = dataModel.getPlayer(input.casterIndex);
            PlayerBase player2 = dataModel.getPlayer(input.targetPlayerIndex);
            // With two neighbours, removing the current direction leaves the single way back. For
            // neighbours A and B while facing A, B is left.
            if (player2.currentSlot.neighborSlot.Count == 2)
            {
                List<EDirection> list2 = player2.currentSlot.neighborSlot.Keys.ToList<EDirection>();
                list2.Remove(player2.currentDirection);
                EDirection eDirection = list2.First<EDirection>();
                // If the current direction is not one of the neighbour keys, Remove changes
                // nothing and the first key is used. A SetDirectionDA is added only when it
                // actually changes the facing.
                if (eDirection != player2.currentDirection)
                {
                    SetDirectionDA value = new SetDirectionDA(player2.playerIndex, list2.First<EDirection>(), true, Dorvimex.Game.Utilities.GameDefinitions.Instance.IS_CLOCKWISEMOVE);
                    list.Add(value);
                }
            }
            else
            {
                List<EDirection> allowDirection = player2.currentSlot.neighborSlot.Keys.ToList<EDirection>();
                // At other slots the turn is not decided here: a SelectDirectionDA lets the caster
                // choose for the target, and the list is returned at once.
                SelectDirectionDA value2 = new SelectDirectionDA(input.casterIndex, input.targetPlayerIndex, allowDirection);
                list.Add(value2);
                return list;
            }
            return list;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            PlayerBase playerBase = battleModel.getPlayer(usecardInput.targetPlayerIndex);
            List<EDirection> list = playerBase.currentSlot.neighborSlot.Keys.ToList<EDirection>();
            list.Remove(playerBase.currentDirection);
            // Takes the first remaining key, which with more than two neighbours is whichever
            // direction the dictionary lists first.
            EDirection currentDirection = list.First<EDirection>();
            playerBase.currentDirection = currentDirection;
            // Reversing the facing also reverses the travel sense. Any value other than Clockwise
            // or Counterclockwise is left unchanged and logged as a warning.
            switch (playerBase.currentClockDirection)
            {
                case EDirection.Clockwise:
                    playerBase.currentClockDirection = EDirection.Counterclockwise;
                    break;
                case EDirection.Counterclockwise:
                    playerBase.currentClockDirection = EDirection.Clockwise;
                    break;
                default:
                    Dorvimex.Core.Libraries.DorvimexLogger.LogWarning("Something Wrong in Direction");
                    break;
            }
        }
    }
}
