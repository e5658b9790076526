using System;
using System.Collections.Generic;
using System.Reflection;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// Loads the game's data tables and localization at start.
    /// Tables are CSV files in the data folder (e.g. "Assets/Resources/CSVData/"), one per manager,
    /// named after it without "ExcelManager" (BaseCardExcelManager reads BaseCard.csv).
    /// Localization is the CSV file Localization.csv in the same folder, with the columns
    /// Category, ID and one column per language (en, zh, ...).
    /// </summary>
    public class GameExcelManagerLoader
    {
        public const string DEFAULT_DATA_FOLDER = "Assets/Resources/CSVData/";
        public const string LOCALIZATION_FILE = "Localization.csv";

        /// <summary>
        /// Managers already loaded: a manager's Init runs once.
        /// </summary>
        private static readonly HashSet<object> s_initedManagers = new HashSet<object>();

        /// <summary>
        /// Loads every table whose ID is of type TKey, from the CSV files in folder.
        /// </summary>
        public static void initialExcelManagers<TKey>(string folder)
        {
            // A null or empty folder means the default. The prefix stays set for later table reads
            // and for initialLocalization.
            CSVManager.Instance.FolderPrefix = string.IsNullOrEmpty(folder) ? DEFAULT_DATA_FOLDER : folder;

            List<Type> managerTypes = new List<Type>();
            // Only types in this assembly are searched.
            foreach (Type type in typeof(GameExcelManagerLoader).Assembly.GetTypes())
            {
                // Abstract and open generic types have no instance to load.
                if (type.IsAbstract || type.ContainsGenericParameters)
                {
                    continue;
                }

                Type managerBase = GetManagerBase(type);
                // managerBase != type leaves out DataWithIDManager<,> itself. Argument [1] is the
                // ID type, so a manager deriving from DataWithIDManager<X, int> loads only for
                // initialExcelManagers<int>.
                if (managerBase != null && managerBase != type && managerBase.GetGenericArguments()[1] == typeof(TKey))
                {
                    managerTypes.Add(type);
                }
            }
            // Sorted by full name so the tables load in the same order on every run, whatever
            // order GetTypes returns.
            managerTypes.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));

            foreach (Type managerType in managerTypes)
            {
                Type managerBase = GetManagerBase(managerType);
                object manager = managerBase.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
                // The check is on the instance, not the type. A later call, or a second type
                // reaching the same instance, loads it only once.
                if (manager == null || s_initedManagers.Contains(manager))
                {
                    continue;
                }
                // The manager is marked before Init runs, so one whose Init throws is not retried
                // on a later call.
                s_initedManagers.Add(manager);

                // Every manager must have Init(bool), public or not. Without it init is null, and
                // the NullReferenceException is not caught below.
                MethodInfo init = manager.GetType().GetMethod("Init", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(bool) }, null);
                try
                {
                    init.Invoke(manager, new object[] { false });
                }
                catch (TargetInvocationException e)
                {
                    // Invoke wraps whatever Init throws. The inner exception is logged, and
                    // loading goes on with the next manager.
                    Exception inner = e.InnerException != null ? e.InnerException : e;
                    DorvimexLogger.LogError(string.Format("{0}.Init failed: {1}", manager.GetType().Name, inner));
                }
            }
        }

        /// <summary>
        /// Loads the texts of a language (falling back as Localizer does: "zh-TW" to "zh", then "en")
        /// from Localization.csv into the Localizer. A missing file or language leaves the texts empty.
        /// </summary>
        public static void initialLocalization(string lang)
        {
            if (string.IsNullOrEmpty(lang))
            {
                lang = LocalizationConverter.DEAFAULT_LOCALIZATON_LANGUAGE;
            }
            // Lets localization load before initialExcelManagers has set the folder.
            if (string.IsNullOrEmpty(CSVManager.Instance.FolderPrefix))
            {
                CSVManager.Instance.FolderPrefix = DEFAULT_DATA_FOLDER;
            }

            LocalizationConverter.Clear();

            // Fallback order, most specific first: "pt-BR" gives pt-BR, pt, then the default. The
            // default itself gives just one entry.
            List<string> languages = new List<string>();
            languages.Add(lang);
            if (lang.Contains("-"))
            {
                // Only the part before the first '-' is added, so "zh-Hant-TW" gives "zh".
                languages.Add(lang.Substring(0, lang.IndexOf('-')));
            }
            if (!languages.Contains(LocalizationConverter.DEAFAULT_LOCALIZATON_LANGUAGE))
            {
                languages.Add(LocalizationConverter.DEAFAULT_LOCALIZATON_LANGUAGE);
            }

            if (CSVManager.Instance.OpenFile(LOCALIZATION_FILE) == null)
            {
                DorvimexLogger.LogWarning(string.Format("Localization file {0}{1} is missing or empty; texts are empty", CSVManager.Instance.FolderPrefix, LOCALIZATION_FILE));
            }
            else
            {
                LocalizationConverter.CSVFilesToData(new List<string> { LOCALIZATION_FILE }, languages);
                CSVManager.Instance.CloseFile(LOCALIZATION_FILE);
            }

            Dictionary<string, LocalizationLanguage> loaded = LocalizationConverter.Instance.Localizations;
            bool found = false;
            // Finding any language of the fallback list is enough.
            foreach (string language in languages)
            {
                if (loaded.ContainsKey(language))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                DorvimexLogger.LogWarning("Localization has no texts for language " + lang);
                // An empty language is registered under lang, in both Localizations and Languages,
                // so Localizer has a language to initialize with.
                LocalizationLanguage empty = new LocalizationLanguage();
                empty.LanguageName = lang;
                loaded[lang] = empty;
                LocalizationConverter.Instance.Languages.Add(lang);
            }

            Localizer.LanguageName = lang;
            Localizer.Clear();
            Localizer.Initialize();
        }

        /// <summary>
        /// The DataWithIDManager&lt;,&gt; type a type derives from, or null.
        /// </summary>
        private static Type GetManagerBase(Type type)
        {
            // Walks the base types and stops at object, or at null for types such as interfaces.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                // Compared by generic definition, so any DataWithIDManager<X, Y> matches.
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DataWithIDManager<,>))
                {
                    return t;
                }
            }
            return null;
        }
    }
}
