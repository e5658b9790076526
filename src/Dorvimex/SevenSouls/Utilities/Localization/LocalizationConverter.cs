/*
 * Builds per-language string tables from CSV sheets and writes each language to its own protobuf
 * file, optionally wrapped in Base64. It also loads such files back into the shared Instance.
 * CSVToData fills Instance.Localizations from the static CSVFiles list, DataToBinary writes every
 * language held there, and BinaryToData, reached through abosrbOneLang, replaces one language from
 * a stream. GetLocalization then resolves a requested language through fallbacks. All state is
 * static or lives on the single Instance, so CSV imports and loaded binaries merge into the same
 * dictionaries.
 */
using System.Collections.Generic;
using System.IO;

namespace Dorvimex.SevenSouls.Utilities.Localization
{
    using Dorvimex.Core.Libraries;
    using Dorvimex.Core.Libraries.CSV;
    using System.Linq;
    using System.Security.Cryptography;

    using ProtoBuf;

    /// <summary>
    /// To convert language CSVs to data or binary files
    /// </summary>
    [ProtoContract]
    public class LocalizationConverter
    {
        /// <summary>
        /// Cryption option for CSV
        /// </summary>
        private static readonly CSVConverter.CryptOption CryptOption = CSVConverter.DefaultCryption;

        /// <summary>
        /// Last fallback in GetLocalization when neither the exact language nor its base part is
        /// present.
        /// </summary>
        public const string DEAFAULT_LOCALIZATON_LANGUAGE = "en";
        /// <summary>
        /// Raw CSV file paths
        /// </summary>
        public static List<string> CSVFiles = null;

        /// <summary>
        /// The input stream for CSV file
        /// </summary>
        public static System.IO.Stream DataStream = null;

        /// <summary>
        /// Current instance
        /// </summary>
        public static LocalizationConverter Instance = new LocalizationConverter();

        /// <summary>
        /// Localization information
        /// </summary>
        [ProtoMember(10)]
        public Dictionary<string, LocalizationLanguage> Localizations = new Dictionary<string, LocalizationLanguage>();

        /// <summary>
        /// Available language
        /// </summary>
        [ProtoMember(20)]
        public HashSet<string> Languages = new HashSet<string>();

        /// <summary>
        /// Avoid multiple initializing
        /// </summary>
        private static volatile bool s_inited = false;

        private LocalizationConverter()
        {
        }

        /// <summary>
        /// To convert CSV data to program usable objects
        /// </summary>
        /// <param name="buildLanguages">To set the languages to build</param>
        private static void CSVToData(List<string> buildLanguages)
        {
            // CSVFiles must be set before this runs; CSVFilesToData sets it, while CSVToBinary
            // relies on whatever it already holds.
            foreach (string path in CSVFiles)
            {
                CSVFile file = CSVManager.Instance.OpenFile(path);

                List<string> headers = file.Headers;
                // Category and ID are the key columns; every remaining header is taken as a
                // language name.
                headers.Remove("Category");
                headers.Remove("ID");

                // With no filter, every language column is built, but Languages is added to only
                // inside the filtered branch.
                if (buildLanguages != null)
                {
                    // Iterates a copy, because removing items from the list being enumerated would
                    // throw InvalidOperationException.
                    foreach (string header in new List<string>(headers))
                    {
                        if (!buildLanguages.Contains(header))
                        {
                            headers.Remove(header);
                            continue;
                        }
                        else
                        {
                            Instance.Languages.Add(header);
                        }
                    }
                }

                foreach (string header in headers)
                {
                    // Several files can add to the same language; its table is created only the
                    // first time that language appears.
                    if (!Instance.Localizations.ContainsKey(header))
                    {
                        LocalizationLanguage ll = new LocalizationLanguage();
                        ll.LanguageName = header;
                        Instance.Localizations.Add(header, ll);
                    }
                }

                int rows = file.Rows;
                for (int row = 0; row < rows; row++)
                {
                    foreach (string header in headers)
                    {
                        string category = file.GetGrid(row, "Category");
                        // Rows with an empty Category are skipped here, and rows with an empty ID
                        // are skipped further down.
                        if (category != string.Empty)
                        {
                            if (!Instance.Localizations[header].Categories.ContainsKey(category))
                            {
                                LocalizationLanguage.LocalizationCategory lc = new LocalizationLanguage.LocalizationCategory();
                                Instance.Localizations[header].Categories.Add(category, lc);
                            }

                            string id = file.GetGrid(row, "ID");
                            if (id != string.Empty)
                            {
                                // This is an indexer assignment, so a repeated category and ID
                                // pair overwrites the earlier value: the later row or later file
                                // wins.
                                Instance.Localizations[header].Categories[category].Entries[id] = file.GetGrid(row, header);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To convert data to a binary format
        /// </summary>
        /// <param name="targetFileName">Target file name</param>
        private static void DataToBinary(string targetFileName)
        {
            // Save full localization
            foreach (KeyValuePair<string, LocalizationLanguage> kvp in Instance.Localizations)
            {
                // targetFileName is a format string with the language key as {0}: "loc_{0}.bytes"
                // with key en gives "loc_en.bytes".
                string targetFileNameLocal = string.Format(targetFileName, kvp.Key);
                // OpenWrite keeps any existing content, so a longer old file would otherwise leave
                // its tail behind.
                FileStream file = File.OpenWrite(targetFileNameLocal);

                if (file.CanWrite)
                {
                    Stream outStream = file;

                    switch (CryptOption)
                    {
                        case CSVConverter.CryptOption.Base64:
                            {
                                ToBase64Transform tt = new ToBase64Transform();
                                // When Base64 is chosen, the bytes pass through the transform
                                // before they reach the file; any other option writes raw
                                // protobuf.
                                outStream = new CryptoStream(outStream, tt, CryptoStreamMode.Write);
                            }
                            break;
                    }

                    Serializer.Serialize(outStream, kvp.Value);

                    // Cuts the file at the current position to drop leftover old bytes. Closing
                    // the crypto stream afterwards writes its last buffered block from that point,
                    // so the file ends with exactly the new content.
                    file.SetLength(file.Position);
                    outStream.Close();

                    file.Close();
                }
                else
                {
                    file.Close();
                }
            }

        }

        /// <summary>
        /// Public entry for loading one language from a stream; the language name is taken from the
        /// serialized data, not from lang.
        /// </summary>
        public static void abosrbOneLang( string lang, Stream stream )
        {
            BinaryToData( lang, stream);
        }

        /// <summary>
        /// Converts binary data to program usable structure
        /// </summary>
        private static void BinaryToData(string lang, Stream stream)
        {
            // A null or unreadable stream is logged and ignored, and the loaded languages stay
            // untouched.
            if (stream == null || !stream.CanRead)
            {
                DorvimexLogger.Log("LocalizationConverter::BinaryToData() DataStream error!");
                return;
            }

            switch (CryptOption)
            {
                case CSVConverter.CryptOption.Base64:
                    {
                        FromBase64Transform tt = new FromBase64Transform();
                        // Must match the wrapping DataToBinary used; both read the same
                        // CryptOption.
                        stream = new CryptoStream(stream, tt, CryptoStreamMode.Read);
                    }
                    break;
            }
            try
            {
                LocalizationLanguage localizations = Serializer.Deserialize<LocalizationLanguage>(stream);
                // An existing language with the same name is replaced as a whole, not merged.
                if (Instance.Languages.Contains(localizations.LanguageName))
                {
                    Instance.Languages.Remove(localizations.LanguageName);
                }
                Instance.Languages.Add(localizations.LanguageName);

                if (Instance.Localizations.ContainsKey(localizations.LanguageName))
                {
                    Instance.Localizations.Remove(localizations.LanguageName);
                }

                Instance.Localizations.Add(localizations.LanguageName, localizations);

                DorvimexLogger.Log("Absorb Localization Name = " + localizations.LanguageName);
            }
            catch (ProtoException)
            {
                // Only protobuf errors are caught and logged here; other exceptions propagate to
                // the caller.
                DorvimexLogger.LogError("Localization::Deserialize FAILED!!");
            }
            // Closing the wrapper also closes the stream the caller passed in.
            stream.Close();
        }

        /// <summary>
        /// To convert CSV to data (objects) and convert to a binary file
        /// </summary>
        /// <param name="targetFileName">Target binary filename</param>
        /// <param name="buildLanguages">Languages to be build</param>
        public static void CSVToBinary(string targetFileName, List<string> buildLanguages)
        {
            // The tables must be filled before they can be written, so this order is required.
            CSVToData(buildLanguages);
            DataToBinary(targetFileName);
        }

        /// <summary>
        /// To convert CSV files to data (objects) only, without building binary files
        /// </summary>
        public static void CSVFilesToData(List<string> csvFiles, List<string> buildLanguages)
        {
            CSVFiles = csvFiles;
            CSVToData(buildLanguages);
        }

        /// <summary>
        /// To initialize this converter
        /// </summary>
        public static void Initialize()
        {
            // Only sets the flag; no data is loaded here.
            if (!s_inited)
            {
                s_inited = true;
            }
        }

        /// <summary>
        /// To clear this converter
        /// </summary>
        public static void Clear()
        {
            s_inited = false;
            // Languages is left unchanged, so it can still list names whose tables were cleared.
            Instance.Localizations.Clear();
        }

        /// <summary>
        /// To get a certain language data
        /// </summary>
        /// <param name="lang">Language</param>
        /// <returns>Localization data</returns>
        public static LocalizationLanguage GetLocalization(string lang, out string afterName)
        {
            // afterName reports the key actually used; it starts as lang and is changed only when
            // a fallback succeeds.
            afterName = lang;
            Initialize();
            if (Instance.Localizations.ContainsKey(lang))
            {
                return Instance.Localizations[lang];
            }

            // Falls back to the part before the first hyphen: "fr-CA" tries "fr".
            if (lang.Contains('-'))
            {
                string locale = lang.Substring(0, lang.IndexOf('-'));
                if (Instance.Localizations.ContainsKey(locale))
                {
                    afterName = locale;
                    return Instance.Localizations[locale];
                }

                DorvimexLogger.LogError("Localization::Language and fallback not found: " + lang + " " + locale);
            }
            else
            {
                DorvimexLogger.LogError("Localization::Language not found: " + lang);
            }

            // Final fallback to English. If English is missing too, the result is null and
            // afterName still equals lang.
            if (Instance.Localizations.ContainsKey(DEAFAULT_LOCALIZATON_LANGUAGE))
            {
                afterName = DEAFAULT_LOCALIZATON_LANGUAGE;
                return Instance.Localizations[DEAFAULT_LOCALIZATON_LANGUAGE];
            }

            DorvimexLogger.LogError("Localization::No default language found: en");

            return null;
        }
    }
}
