/*
 * Serves buff rows by buffClass using only base manager behavior, through the static Instance.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    public class BuffExcelManager : DataWithIDManager<BuffExcelEntity, string>
    {
        public static BuffExcelManager Instance = new BuffExcelManager();
    }
}
