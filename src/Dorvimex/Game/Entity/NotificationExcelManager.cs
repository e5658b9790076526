/*
 * Shared instance managing the notification rows, keyed by integer id.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    public class NotificationExcelManager : DataWithIDManager<NotificationExcelEntity, int>
    {
        public static NotificationExcelManager Instance = new NotificationExcelManager();
    }
}
