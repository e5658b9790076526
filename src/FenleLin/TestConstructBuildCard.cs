/*
 * A card that, after the shared play actions, appends an action that places a new building at the
 * target slot on behalf of the caster.
 */
using System.Collections.Generic;

using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    /// <summary>
    /// Test with DA
    /// </summary>
    public class TestConstructBuildCard : AbstractRichCardBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TestConstructBuildCard() : base()
        {
        }

        /// <summary>
        /// 使用卡片執行的邏輯
        /// </summary>
		public override List<DisplayActionBase> useThisCard(BattleController controller, UsingCardInput input)
		{
			List<DisplayActionBase> result = base.useThisCard(controller, input);
			// Each use creates a fresh TestBuilding instance, so placed buildings never share
			// state.
			CreateBuildingAtPosDA da = new CreateBuildingAtPosDA(input.targetSlot, new TestBuilding(), input.casterIndex, 1);
			result.Add(da);

			return result;
		}
    }
}
