/*
 * Shared instance managing the mission rows, keyed by integer id.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    public class MissionExcelManager : DataWithIDManager<MissionExcelEntity, int>
    {
        public static MissionExcelManager Instance = new MissionExcelManager();
    }
}
