namespace Dorvimex.SevenSouls.Utilities.Localization
{
    using System.Collections.Generic;

    using ProtoBuf;

    /// <summary>
    /// The structure of a localization data
    /// </summary>
    [ProtoContract]
    public class LocalizationLanguage
    {
        /// <summary>
        /// An entry for a certain category
        /// </summary>
        [ProtoContract]
        public class LocalizationCategory
        {
            /// <summary>
            /// All entries key->value map
            /// </summary>
            [ProtoMember(10)]
            public Dictionary<string, string> Entries = new Dictionary<string, string>();            
        }

        /// <summary>
        /// The language of this data
        /// </summary>
        [ProtoMember(5)]
        public string LanguageName = string.Empty;

        /// <summary>
        /// Categories. In one language-based data, multiple categories are allowed
        /// </summary>
        [ProtoMember(10)]
        public Dictionary<string, LocalizationCategory> Categories = new Dictionary<string, LocalizationCategory>();
    }
}
