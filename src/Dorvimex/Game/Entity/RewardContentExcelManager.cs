/*
 * Shared instance managing the reward content rows that mission rewards list by id.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    public class RewardContentExcelManager : DataWithIDManager<RewardContentExcelEntity, string>
    {
        public static RewardContentExcelManager Instance = new RewardContentExcelManager();
    }
}
