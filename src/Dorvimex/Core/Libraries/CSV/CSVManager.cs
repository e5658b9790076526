using System;
using System.Collections.Generic;

namespace Dorvimex.Core.Libraries.CSV
{
    /// <summary>
    /// Manager to read and cache CSV file. Implemented as singleton.
    /// </summary>
    public class CSVManager
    {
        public static readonly CSVManager Instance = new CSVManager();

        private string m_folderPrefix = string.Empty;
        /// <summary>
        /// Folder prefix should be empty string or should end with '/'
        /// </summary>
        public string FolderPrefix
        {
            get
            {
                return m_folderPrefix;
            }
            set
            {
                m_folderPrefix = value;
                // A missing trailing slash is added, so "data" becomes "data/"; null and empty
                // stay as they are.
                if(!string.IsNullOrEmpty(m_folderPrefix) && !m_folderPrefix.EndsWith("/"))
                {
                    m_folderPrefix += "/";
                }
            }
        }

        private Dictionary<string, CSVFile> m_files = new Dictionary<string, CSVFile>();

        public CSVManager() {}

        private string getFullName(string file)
        {
            // The prefix in effect at call time becomes part of the cache key. A null prefix
            // concatenates as empty.
            return m_folderPrefix + file;
        }

        /// <summary>
        /// Open a CSV file by file name.
        /// </summary>
        public CSVFile OpenFile(string file)
        {
            string nameToLoad = getFullName(file);

            CSVFile loadedFile;
            // Repeated opens of the same full name return the same cached instance.
            if(m_files.TryGetValue(nameToLoad, out loadedFile))
            {
                return loadedFile;
            }

            loadedFile = new CSVFile(nameToLoad);

            // Only successfully read files are cached, so a failed name is read again on the next
            // call.
            if(loadedFile.FileRead) // File opened successfully
            {
                m_files[nameToLoad] = loadedFile;
                return loadedFile;
            }
            else
            {
                return null;//Returns a null CSV file from Manager
            }

        }

        public bool CloseFile(string file)
        {
            // The name is rebuilt with the current prefix. If the prefix changed since opening,
            // the key differs and this returns false.
            string nameToLoad = getFullName(file);
            if(m_files.ContainsKey(nameToLoad))
            {
                m_files.Remove(nameToLoad);
                return true;
            }
            return false;
        }

    }
}
