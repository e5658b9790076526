/*
 * Shared instance managing the mission reward rows, keyed by their string id.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    public class MissionRewardExcelManager : DataWithIDManager<MissionRewardExcelEntity, string>
    {
        public static MissionRewardExcelManager Instance = new MissionRewardExcelManager();
    }
}
