/*
 * Shared instance managing the dice status icon rows, looked up by buff class.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    public class DiceStatusExcelManager : DataWithIDManager<DiceStatusExcelEntity, string>
    {
        public static DiceStatusExcelManager Instance = new DiceStatusExcelManager();
    }
}
