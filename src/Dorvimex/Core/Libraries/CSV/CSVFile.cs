using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dorvimex.Core.Libraries.CSV
{
    /// <summary>
    /// One CSV file: a header row of column names, then the data rows.
    /// Fields may be quoted ("a, b" or "say ""hi""") and then hold commas and line breaks.
    /// A path under a "Resources/" folder (e.g. "Assets/Resources/CSVData/BaseCard.csv") is read as the
    /// text asset "CSVData/BaseCard" through the engine's Resources; otherwise it is read from disk.
    /// </summary>
    public class CSVFile
    {
        private const string RESOURCES_FOLDER = "Resources/";

        /// <summary>
        /// Set only once a header row has been parsed. A missing or blank file leaves it false and
        /// Rows at 0.
        /// </summary>
        private bool m_fileRead = false;
        private List<string> m_headers = new List<string>();
        private Dictionary<string, int> m_columnIndex = new Dictionary<string, int>();
        private List<string[]> m_rows = new List<string[]>();

        public CSVFile(string path)
        {
            string text = ReadText(path);
            if (!string.IsNullOrEmpty(text))
            {
                Parse(text);
            }
        }

        /// <summary>
        /// Whether the file was found and holds a header row.
        /// </summary>
        public bool FileRead
        {
            get
            {
                return m_fileRead;
            }
        }

        /// <summary>
        /// Column names, in file order. A copy: the caller may change it.
        /// </summary>
        public List<string> Headers
        {
            get
            {
                return new List<string>(m_headers);
            }
        }

        /// <summary>
        /// Number of data rows (the header row not counted).
        /// </summary>
        public int Rows
        {
            get
            {
                return m_rows.Count;
            }
        }

        /// <summary>
        /// The cell of a data row (0 = first row after the header) in the named column;
        /// an empty string when the row or the column does not exist.
        /// </summary>
        public string GetGrid(int row, string header)
        {
            if (row < 0 || row >= m_rows.Count || header == null)
            {
                return string.Empty;
            }

            int column;
            if (!m_columnIndex.TryGetValue(header, out column))
            {
                return string.Empty;
            }

            string[] cells = m_rows[row];
            // Short rows read their missing trailing cells as "".
            if (column >= cells.Length)
            {
                return string.Empty;
            }
            return cells[column];
        }

        /// <summary>
        /// Whether the file has the named column.
        /// </summary>
        public bool HasColumn(string header)
        {
            return header != null && m_columnIndex.ContainsKey(header);
        }

        #region Reading
        private static string ReadText(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // Backslashes are normalized so Windows paths still match "Resources/".
            string normalized = path.Replace('\\', '/');
            string text = null;

            // The match is ordinal and case-sensitive. The last "Resources/" wins:
            // "Assets/Resources/CSVData/BaseCard.csv" loads "CSVData/BaseCard".
            int resourcesAt = normalized.LastIndexOf(RESOURCES_FOLDER, StringComparison.Ordinal);
            if (resourcesAt >= 0)
            {
                string assetName = normalized.Substring(resourcesAt + RESOURCES_FOLDER.Length);
                int dot = assetName.LastIndexOf('.');
                // Only a dot in the final segment is an extension. In "Data.v2/Cards" the dot
                // comes before the last slash and is kept.
                if (dot > assetName.LastIndexOf('/'))
                {
                    assetName = assetName.Substring(0, dot);
                }

                UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(assetName);
                if (asset != null)
                {
                    text = asset.text;
                }
            }

            // Disk uses the path as given, and is also tried when the asset is missing or empty.
            if (string.IsNullOrEmpty(text) && File.Exists(path))
            {
                text = File.ReadAllText(path, Encoding.UTF8);
            }

            // A leading BOM would otherwise become part of the first header name, and that column
            // could never be found.
            if (text != null && text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            return text;
        }

        private void Parse(string text)
        {
            List<string[]> records = ParseRecords(text);
            if (records.Count == 0)
            {
                return;
            }

            string[] headerRow = records[0];
            for (int i = 0; i < headerRow.Length; i++)
            {
                // Header names are trimmed, but cells are not. The converter trims cells when it
                // reads them.
                string header = headerRow[i].Trim();
                m_headers.Add(header);
                // Empty names are not indexed, and for duplicate names only the first column is.
                // Both still appear in Headers.
                if (header.Length > 0 && !m_columnIndex.ContainsKey(header))
                {
                    m_columnIndex.Add(header, i);
                }
            }

            for (int i = 1; i < records.Count; i++)
            {
                m_rows.Add(records[i]);
            }
            // A file with only a header row still counts as read.
            m_fileRead = true;
        }

        /// <summary>
        /// Splits the text into records of fields (RFC 4180, with LF, CRLF or CR line ends).
        /// Records whose fields are all empty are skipped.
        /// </summary>
        private static List<string[]> ParseRecords(string text)
        {
            List<string[]> records = new List<string[]>();
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool inQuotes = false;
            bool fieldQuoted = false;
            int i = 0;
            int length = text.Length;

            while (i < length)
            {
                char c = text[i];
                if (inQuotes)
                {
                    if (c == '"')
                    {
                        // A doubled quote inside quotes is one literal quote.
                        if (i + 1 < length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            i += 2;
                            continue;
                        }
                        // After the closing quote, text up to the comma is appended plainly:
                        // "ab"cd gives abcd.
                        inQuotes = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                    i++;
                    continue;
                }

                // A quote opens quoting only at the start of a field. Mid-field, a"b is kept as
                // typed.
                if (c == '"' && field.Length == 0 && !fieldQuoted)
                {
                    inQuotes = true;
                    fieldQuoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                    fieldQuoted = false;
                }
                else if (c == '\r' || c == '\n')
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                    fieldQuoted = false;
                    AddRecord(records, fields);
                    fields = new List<string>();
                    // CRLF counts as one line end, so no empty record appears between CR and LF.
                    if (c == '\r' && i + 1 < length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                }
                else
                {
                    field.Append(c);
                }
                i++;
            }

            // Adds a last record that has no line end. fieldQuoted keeps a final "" field. An
            // unclosed quote takes the rest of the text into one field.
            if (field.Length > 0 || fields.Count > 0 || fieldQuoted)
            {
                fields.Add(field.ToString());
                AddRecord(records, fields);
            }
            return records;
        }

        /// <summary>
        /// All-empty records, such as blank lines or ",,,", are dropped. Row numbers count only
        /// kept records, and the first non-empty record is the header.
        /// </summary>
        private static void AddRecord(List<string[]> records, List<string> fields)
        {
            foreach (string f in fields)
            {
                if (f.Length > 0)
                {
                    records.Add(fields.ToArray());
                    return;
                }
            }
        }
        #endregion
    }
}
