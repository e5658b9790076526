/*
 * A card that, after the shared play actions, clears the building on the target slot and appends
 * that building's removal actions.
 */
using System.Collections.Generic;

using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    /// <summary>
    /// Test with DA
    /// </summary>
    public class TestRemoveBuildCard : AbstractRichCardBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TestRemoveBuildCard() : base()
        {
        }

        /// <summary>
        /// 使用卡片執行的邏輯
        /// </summary>
		public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> result = base.useThisCard(controller, input);
			var slot = controller.dataModel.mapData.getSlot(input.targetSlot.x, input.targetSlot.y);
			// Empty slots and buildings already marked removed are skipped. OnNPCClear sets
			// hasRemoved itself, so a second use on the same slot adds nothing.
			if(slot.building != null && !slot.building.hasRemoved)
			{
				var das = slot.building.OnNPCClear(slot, controller.dataModel);
				if(das != null)
				{
					result.AddRange(das);
				}
			}

			return result;
		}
    }
}
