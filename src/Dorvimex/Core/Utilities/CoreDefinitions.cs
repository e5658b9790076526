using System;

namespace Dorvimex.Core.Utilities
{
    /// <summary>
    /// Holds constants shared by the core library.
    /// </summary>
    public class CoreDefinitions
    {
        /// <summary>
        /// Core library version
        /// </summary>
        public static readonly Version DorvimexCoreVersionNumber = new Version(1, 1, 0, 0);
    }
}
