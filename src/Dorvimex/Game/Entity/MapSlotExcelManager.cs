/*
 * Shared instance managing the map slot display rows, keyed by slot class.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    public class MapSlotExcelManager : DataWithIDManager<MapSlotExcelEntity, string>
    {
        public static MapSlotExcelManager Instance = new MapSlotExcelManager();
    }
}
