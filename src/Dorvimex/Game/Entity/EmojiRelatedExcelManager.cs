/*
 * Shared instance managing the emoji rows of the characters, keyed by ID.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;

    public class EmojiRelatedExcelManager : DataWithIDManager<EmojiRelatedExcelEntity, string>
    {
        public static EmojiRelatedExcelManager Instance = new EmojiRelatedExcelManager();
    }
}
