using System;
using System.Collections.Generic;
using System.Reflection;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Core.Data
{
    /// <summary>
    /// A data table: its rows (m_list, in file order) and the rows by ID (m_tbl).
    /// Init reads the table once from the CSV file named after the manager without "ExcelManager"
    /// (BaseCardExcelManager reads "BaseCard.csv") in CSVManager's folder, mapping columns to the
    /// entity's [CSVData] members. A missing file leaves the table empty.
    ///
    /// There is one object per table. DataWithIDManager&lt;TEntity, TKey&gt;.Instance is that object:
    /// the subclass's own static "Instance" when the subclass declares one, otherwise a subclass object
    /// made on first use (or a plain DataWithIDManager when the table has no subclass), so
    /// X.Instance and DataWithIDManager&lt;..&gt;.Instance give the same loaded table.
    /// </summary>
    public class DataWithIDManager<TEntity, TKey> where TEntity : DataWithID<TKey>
    {
        /// <summary>
        /// Being static in a generic class, this holds one object per TEntity/TKey pair.
        /// </summary>
        private static DataWithIDManager<TEntity, TKey> s_instance = null;
        private static readonly object s_instanceLock = new object();

        protected bool m_inited = false;
        protected List<TEntity> m_list = new List<TEntity>();
        protected Dictionary<TKey, TEntity> m_tbl = new Dictionary<TKey, TEntity>();

        public DataWithIDManager()
        {
        }

        /// <summary>
        /// The one object of this table.
        /// </summary>
        public static DataWithIDManager<TEntity, TKey> Instance
        {
            get
            {
                // The null test is repeated inside the lock, so FindOrCreateInstance runs at most
                // once even when threads race.
                if (s_instance == null)
                {
                    lock (s_instanceLock)
                    {
                        if (s_instance == null)
                        {
                            s_instance = FindOrCreateInstance();
                        }
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        /// All rows, in file order.
        /// </summary>
        public List<TEntity> GetList
        {
            get
            {
                // Returns the list itself, not a copy, so changes to it change the table. A forced
                // Init replaces the list, and a list fetched earlier keeps the old rows.
                return m_list;
            }
        }

        /// <summary>
        /// The rows by ID.
        /// </summary>
        public Dictionary<TKey, TEntity> GetTable
        {
            get
            {
                return m_tbl;
            }
        }

        /// <summary>
        /// The row with this ID, or null.
        /// </summary>
        public TEntity GetDataByID(TKey id)
        {
            TEntity entity;
            // Dictionary lookups throw on a null key, so a null ID returns null instead.
            if (id != null && m_tbl.TryGetValue(id, out entity))
            {
                return entity;
            }
            return null;
        }

        /// <summary>
        /// Removes the row(s) with this ID from the table.
        /// </summary>
        public void DelDataByID(TKey id)
        {
            if (id == null)
            {
                return;
            }

            // m_list can hold several rows with one ID, and all of them are removed.
            m_tbl.Remove(id);
            EqualityComparer<TKey> comparer = EqualityComparer<TKey>.Default;
            m_list.RemoveAll(entity => comparer.Equals(entity.ID, id));
        }

        /// <summary>
        /// Reads the table (once, unless forceInit).
        /// Returns false when the table file is missing or empty.
        /// </summary>
        protected virtual bool Init(bool forceInit = false)
        {
            if (m_inited && !forceInit)
            {
                return true;
            }

            // New collections make a forced reload replace the rows instead of appending. m_inited
            // is set before reading, so a missing file is not retried unless forceInit.
            m_list = new List<TEntity>();
            m_tbl = new Dictionary<TKey, TEntity>();
            m_inited = true;

            string tableName = TableName;
            string fileName = tableName + ".csv";
            CSVFile file = CSVManager.Instance.OpenFile(fileName);
            if (file == null)
            {
                DorvimexLogger.LogWarning(string.Format("{0}: table file {1}{2} is missing or empty; the table is empty", GetType().Name, CSVManager.Instance.FolderPrefix, fileName));
                return false;
            }
            // The file is closed right after opening, and the rows are then read from the returned
            // CSVFile object.
            CSVManager.Instance.CloseFile(fileName);

            foreach (TEntity entity in CSVConverter.CSVToObjects<TEntity>(file, tableName))
            {
                TKey id;
                try
                {
                    // An ID getter may throw on a bad row. That row is skipped and loading goes
                    // on.
                    id = entity.ID;
                }
                catch (Exception e)
                {
                    DorvimexLogger.LogError(string.Format("{0}: a row has no usable ID ({1})", tableName, e.Message));
                    continue;
                }

                if (id == null)
                {
                    DorvimexLogger.LogError(string.Format("{0}: a row has no ID", tableName));
                    continue;
                }
                if (m_tbl.ContainsKey(id))
                {
                    DorvimexLogger.LogWarning(string.Format("{0}: ID {1} appears twice; the later row is found by ID", tableName, id));
                }

                // A duplicate ID replaces the earlier row in m_tbl, but both rows stay in m_list.
                // With two rows of ID 5, GetList has 2 rows and GetDataByID(5) returns the second.
                m_tbl[id] = entity;
                m_list.Add(entity);
            }
            return true;
        }

        /// <summary>
        /// The table's name: the manager's class name without "ExcelManager"
        /// (or the entity's without "ExcelEntity" when the table has no manager class).
        /// </summary>
        private string TableName
        {
            get
            {
                Type type = GetType();
                // With no subclass, the name comes from the entity: BaseCardExcelEntity becomes
                // "BaseCard". A subclass name is trimmed the same way: BaseCardExcelManager
                // becomes "BaseCard".
                if (type == typeof(DataWithIDManager<TEntity, TKey>))
                {
                    return TrimSuffix(TrimSuffix(typeof(TEntity).Name, "Entity"), "Excel");
                }
                return TrimSuffix(TrimSuffix(type.Name, "Manager"), "Excel");
            }
        }

        private static string TrimSuffix(string name, string suffix)
        {
            // The match is ordinal, and a name equal to the suffix is kept whole rather than
            // trimmed to empty.
            if (name.Length > suffix.Length && name.EndsWith(suffix, StringComparison.Ordinal))
            {
                return name.Substring(0, name.Length - suffix.Length);
            }
            return name;
        }

        private static DataWithIDManager<TEntity, TKey> FindOrCreateInstance()
        {
            Type baseType = typeof(DataWithIDManager<TEntity, TKey>);
            Type managerType = FindManagerType();
            if (managerType == null)
            {
                DataWithIDManager<TEntity, TKey> plain = new DataWithIDManager<TEntity, TKey>();
                // Only this path calls Init here. The subclass paths below return their object
                // without calling Init.
                plain.Init();
                return plain;
            }

            // DeclaredOnly limits the lookup to members the subclass declares, so the base's own
            // Instance is not found and re-entered.
            BindingFlags staticFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
            FieldInfo field = managerType.GetField("Instance", staticFlags);
            // A field of another type, or one still null, falls through to the property and then
            // to a new object.
            if (field != null && baseType.IsAssignableFrom(field.FieldType))
            {
                DataWithIDManager<TEntity, TKey> own = field.GetValue(null) as DataWithIDManager<TEntity, TKey>;
                if (own != null)
                {
                    return own;
                }
            }

            PropertyInfo property = managerType.GetProperty("Instance", staticFlags);
            if (property != null && baseType.IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
            {
                DataWithIDManager<TEntity, TKey> own = property.GetValue(null, null) as DataWithIDManager<TEntity, TKey>;
                if (own != null)
                {
                    return own;
                }
            }

            // The true argument allows a non-public parameterless constructor.
            return (DataWithIDManager<TEntity, TKey>)Activator.CreateInstance(managerType, true);
        }

        /// <summary>
        /// The concrete subclass of this table, or null.
        /// </summary>
        private static Type FindManagerType()
        {
            Type baseType = typeof(DataWithIDManager<TEntity, TKey>);
            Type found = null;

            // Only the entity's assembly is searched. A manager declared elsewhere is not found,
            // and the plain manager is used.
            foreach (Type type in typeof(TEntity).Assembly.GetTypes())
            {
                if (type == baseType || type.IsAbstract || type.ContainsGenericParameters || !baseType.IsAssignableFrom(type))
                {
                    continue;
                }

                // When several managers match, the ordinally smallest FullName wins, so the choice
                // does not depend on GetTypes order.
                if (found == null || string.CompareOrdinal(type.FullName, found.FullName) < 0)
                {
                    if (found != null)
                    {
                        DorvimexLogger.LogWarning(string.Format("Two managers for {0}: {1} and {2}", typeof(TEntity).Name, type.FullName, found.FullName));
                    }
                    found = type;
                }
            }
            return found;
        }
    }
}
