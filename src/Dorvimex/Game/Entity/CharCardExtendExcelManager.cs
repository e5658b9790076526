/*
 * Holds the character card asset rows keyed by integer charCardId; unlike the other managers here,
 * it declares no static Instance.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
    public class CharCardExtendExcelManager : DataWithIDManager<CharCardExtendExcelEntity, int>
    {
        #region 构造器
        public CharCardExtendExcelManager()
        {

        }
        #endregion
    }
}
