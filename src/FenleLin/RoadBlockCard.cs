/*
 * Places a RoadBlockNPC owned by the caster on input.targetSlot. useThisCard returns the
 * CreateNPCAtPosDA for display, and PreExecuteAtModel builds the same action and executes it
 * straight on the model.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// 寸步難行 - 地方指定開路先鋒
    /// </summary>
    public class RoadBlockCard : AbstractRichCardBase
    {
        public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
        {
            List<DisplayActionBase> displayActionList = base.useThisCard(controller, input);

            CreateNPCAtPosDA createNPCAtPosDA = new CreateNPCAtPosDA(input.targetSlot, new RoadBlockNPC(), input.casterIndex, 1);
            displayActionList.Add(createNPCAtPosDA);

            return displayActionList;
        }

        public override void PreExecuteAtModel(BattleModel battleModel, UsingCardInput usecardInput)
        {
            base.PreExecuteAtModel(battleModel, usecardInput);

            PlayerBase player = battleModel.getPlayer(usecardInput.casterIndex);
            MapSlotCoordinate targetSlot = usecardInput.targetSlot;
            CreateNPCAtPosDA createNPCAtPosDA = new CreateNPCAtPosDA(targetSlot, new RoadBlockNPC(), usecardInput.casterIndex, 1);

            // Executing here changes the model at once; nothing is returned for display.
            createNPCAtPosDA.ExcuteOutside(battleModel);
        }
    }
}
