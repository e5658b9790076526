/*
 * Holds AttrNameExtendExcelEntity rows keyed by their string attrId and adds nothing to what
 * DataWithIDManager provides.
 */
using System;

using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
    public class AttrNameExtendExcelManager : DataWithIDManager<AttrNameExtendExcelEntity, String>
    {
        #region 构造器
        public AttrNameExtendExcelManager()
        {

        }
        #endregion
    }
}
