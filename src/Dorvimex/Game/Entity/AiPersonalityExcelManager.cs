/*
 * Serves personality rows using only the base manager's behavior, reached through the shared
 * static Instance.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    /// <summary>
    /// AI個性表格
    /// </summary>
    public class AI_PersonalityExcelManager : DataWithIDManager<AI_PersonalityExcelEntity, string>
    {
        public static AI_PersonalityExcelManager Instance = new AI_PersonalityExcelManager();
    }
}
