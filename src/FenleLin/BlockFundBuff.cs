/*
 * A round-limited BlockFunds buff. Its turn-start hook just calls the base hook, which returns
 * null.
 */
namespace FenleLin
{
    public class BlockFundBuff : AbilityBuffBase
    {
        public BlockFundBuff(int roundCount)
        {
            this.roundCount = roundCount;
            this.buffType = EBuffType.BlockFunds;
        }

        public override System.Collections.Generic.List<DisplayActionBase> OnTurnStart(BattleModel model)
        {
            return base.OnTurnStart(model);
        }
    }
}
