/*
 * Attribute tying a member to a named CSV column, plus a translator string and an enum type.
 */
using System;

namespace Dorvimex.Core.Libraries.CSV
{
    /// <summary>
    /// CSV column to data member method attribute.
    /// </summary>
    public class CSVDataAttribute : Attribute
    {
        public string Column;
        public string Translator;
        public Type EnumType;

        /// <summary>
        /// Private parameterless constructor, so applying the attribute requires a column name.
        /// </summary>
        CSVDataAttribute() {}
        public CSVDataAttribute(string columnName)
        {
            Column = columnName;
            Translator = string.Empty;
            EnumType = null;
        }
    }
}
