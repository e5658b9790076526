/*
 * Serves localized strings for one current language, taken from LocalizationConverter. The first
 * lookup after startup or after Clear runs Initialize, which resolves LanguageName through the
 * converter's fallbacks and keeps the table it gets back. Later lookups read that table by
 * category and ID. The converter must already hold the requested language or English, because a
 * null table makes every lookup throw.
 */
namespace Dorvimex.SevenSouls.Utilities.Localization
{
    using System.Collections.Generic;
    using Dorvimex.Core.Libraries;

    /// <summary>
    /// Localization related helpers
    /// </summary>
    public class Localizer
    {
        /// <summary>
        /// Current language
        /// </summary>
        public static string LanguageName = string.Empty;

        /// <summary>
        /// Whether the converter is initialized
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                return s_inited;
            }
        }

        /// <summary>
        /// Avoid multiple initializing
        /// </summary>
        private static volatile bool s_inited = false;

        /// <summary>
        /// The localization data
        /// </summary>
        static LocalizationLanguage Localizations = new LocalizationLanguage();

        /// <summary>
        /// Converts the localization binaries to data
        /// </summary>
        static private void BinaryToData()
        {
            LocalizationConverter.Initialize();
            // LanguageName is both the request and the out target, so it is rewritten to the
            // resolved key; for example, "fr-CA" becomes "fr" when only "fr" exists.
            Localizations = LocalizationConverter.GetLocalization(LanguageName, out LanguageName);

        }

        /// <summary>
        /// Clear all data
        /// </summary>
        public static void Clear()
        {
            s_inited = false;
            // The table is the same object held in the converter's dictionary, so this empties the
            // converter's copy of that language as well. A later Initialize gets it back empty
            // unless the converter loads it again.
            Localizations.Categories.Clear();
        }

        /// <summary>
        /// Initializes the localization
        /// </summary>
        public static void Initialize()
        {
            if (!s_inited)
            {
                s_inited = true;
                BinaryToData();
            }
        }


        /// <summary>
        /// Runs the same steps as Initialize.
        /// </summary>
        public static void InitializeWithoutClearLocalizationConverter()
        {

            if (!s_inited)
            {
                s_inited = true;
                BinaryToData();
            }
        }


        /// <summary>
        /// Gets the localization information from id
        /// </summary>
        /// <param name="category">The category of this id</param>
        /// <param name="id">The ID of this String</param>
        /// <returns>Localized string</returns>
        public static string GetLocalization(string category, string id, bool isShowErrorLog = true)
        {
            Initialize();

            if (Localizations.Categories.ContainsKey(category))
            {
                if (Localizations.Categories[category].Entries.ContainsKey(id))
                {
                    return Localizations.Categories[category].Entries[id];
                }

                // isShowErrorLog only silences the log; a miss still returns an empty string.
                if ( isShowErrorLog )
                    DorvimexLogger.LogError("Localizer::ID not found: " + category + " " +  id );
                return string.Empty;
            }

            if (isShowErrorLog)
                DorvimexLogger.LogError("Localizer::Category not found: " + category);
            return string.Empty;
        }

        public static List<string> GetLocalizationStartingWith( string category, string id)
        {
            Initialize();

            List<string> retStrList = new List<string>();

            if (Localizations.Categories.ContainsKey(category))
            {
                foreach ( string key in Localizations.Categories[category].Entries.Keys)
                {
                    // Matches on the key prefix; results follow the dictionary's enumeration
                    // order. A missing category is always logged here, with no flag to silence it.
                    if( key.StartsWith( id ))
                    {
                        retStrList.Add(Localizations.Categories[category].Entries[key]);
                    }
                }

            }
            else
            {
                DorvimexLogger.LogError("Localizer::Category not found: " + category);
            }

            return retStrList;

        }

        /// <summary>
        /// Does not call Initialize, so it sees loaded data only after another lookup or an
        /// Initialize call has run.
        /// </summary>
        public static Dictionary<string, string> getLocalizationInCategory( string category )
        {
            Dictionary<string, string> retDict = new Dictionary<string, string>();

            if (Localizations.Categories.ContainsKey(category))
            {
                // Returns the stored dictionary itself, so any change the caller makes alters the
                // loaded strings.
                retDict = Localizations.Categories[category].Entries;
            }
            else
            {
                DorvimexLogger.LogError("Localizer::Category not found: " + category);
            }
            return retDict;
        
        }
    }
}
