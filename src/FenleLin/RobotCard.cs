/*
 * Clears NPCs along a path that starts at input.targetSlot and follows the current player's
 * direction for GetArea() steps. useThisCard turns the path into a robot walk, grouped in a
 * RobotWalkGroupDA. The group holds an NPC removal for each occupied slot and a one-step move
 * animation between consecutive slots. PreExecuteAtModel sets slotNPC to null on the same slots in
 * the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 開路先鋒 - 免費跑過來 啟程處 N 步
    /// </summary>
    public class RobotCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);

            MapGridSlot startSlot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
            EDirection direction = controller.dataModel.getCurrentPlayer().currentDirection;
            List<MapGridSlot> moveRange = MapDistanceComputer.GetAllowPosition(controller.dataModel.mapData, startSlot.GetCoordinate, direction, GetArea());
            List<DisplayActionBase> subActions = new List<DisplayActionBase>();
            // Index 0 is the start slot and is skipped, so its NPC stays. Example: a path s0..s3
            // checks s1, s2 and s3 for NPCs and animates s1 to s2 and s2 to s3.
            for (int i = 1; i < moveRange.Count; i++)
            {
                if (moveRange[i].slotNPC != null)
                {
                    NPCRemoveDA npcRemoveDA = new NPCRemoveDA(moveRange[i].x, moveRange[i].y, moveRange[i].slotNPC.npcID, ENPCRemoveMethod.Clear);
                    subActions.Add(npcRemoveDA);
                }
                // The last slot has no successor, so it gets no move step.
                if (i < moveRange.Count - 1)
                {
                    subActions.Add(new AnimationMoveOneStepDA(GameDefinitions.Instance.Robot, moveRange[i].x, moveRange[i].y, moveRange[i + 1].x, moveRange[i + 1].y));
                }
            }
            // The walk begins at moveRange[1], which needs at least two path entries.
            RobotWalkGroupDA robotWalkGroupDA = new RobotWalkGroupDA(moveRange[1].x, moveRange[1].y, GameDefinitions.Instance.Robot, subActions);
            displayActionList.Add(robotWalkGroupDA);
            // GetRange(Count - 1, 1) wraps the final slot in a one-element list for the Teleport
            // performance.
            PerformanceDA performanceDA = new PerformanceDA("Teleport", moveRange.GetRange(moveRange.Count - 1, 1));
            subActions.Add(performanceDA);
            return displayActionList;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);
            MapGridSlot startSlot = battleModel.mapData.getSlot(usecardInput.targetSlot.x, usecardInput.targetSlot.y);
            EDirection direction = battleModel.getCurrentPlayer().currentDirection;
            List<MapGridSlot> moveRange = MapDistanceComputer.GetAllowPosition(battleModel.mapData, startSlot.GetCoordinate, direction, GetArea());
            // Matches the display path: every slot after the start loses its NPC.
            for (int i = 1; i < moveRange.Count; i++)
            {
                moveRange[i].slotNPC = null;
            }
        }
    }
}
