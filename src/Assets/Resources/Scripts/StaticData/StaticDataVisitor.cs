/*
 * Process-wide entry point to static data: it picks a loader by file suffix, keeps the loaded
 * tables per record type, and answers lookups by id, by index or by enumeration. A second set of
 * per-type expand tables, filled by UpdateExpandData, overrides base records that share an id in
 * every lookup. Init registers the bytes loader and LoadAllTables registers the tsv one, so the
 * matching one must run before Load can handle that suffix.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace StaticData
{
    public class StaticDataVisitor
    {
        private static StaticDataVisitor m_instance = null;
        public static StaticDataVisitor Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new StaticDataVisitor();
                }

                return m_instance;
            }
        }
        private StaticDataVisitor()
        {

        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call throws ArgumentException for the existing "bytes"
        /// key, unlike AddLoader, which ignores a repeated suffix.
        /// </summary>
        public void Init(WriteLogDelegate log)
        {
            m_suffix2Loaders.Add("bytes", new ProtoDataLoader(log, log, log));
        }

        // Loads at start every table of dir: one ClassName.tsv a table (tab separated, column names first, Id first).
        public int LoadAllTables(string dir)
        {
            // Logs go to the Unity console; the tsv loader is kept only if no loader was added for
            // that suffix before.
            WriteLogDelegate log = (format, args) => UnityEngine.Debug.Log(string.Format(format, args));
            WriteLogDelegate logError = (format, args) => UnityEngine.Debug.LogError(string.Format(format, args));
            AddLoader("tsv", new CSVDataLoader(log, logError, log));
            int count = 0;
            if (!Directory.Exists(dir))
            {
                logError("static data dir does not exist: {0}", dir);
                return count;
            }
            Dictionary<string, Type> tableTypes = TableTypes();
            foreach (string file in Directory.GetFiles(dir, "*.tsv"))
            {
                string typeName = Path.GetFileNameWithoutExtension(file);
                Type type;
                if (!tableTypes.TryGetValue(typeName, out type))
                {
                    logError("no class for static data table: {0}", file);
                    continue;
                }
                // The record class is found by the file's name; title row 1, first data row 2 and
                // a tab separator go to the loader, and the count returned includes only files
                // that loaded at least one record.
                StaticDataTableInfo info = new StaticDataTableInfo(type, type, 0, 0, Path.GetFileName(file), null, 1, 2, "\t");
                info.path = dir;
                if (Load(info))
                {
                    count++;
                }
            }
            return count;
        }

        // A table's class by its name, among the global, StaticData and Protocols classes; the first of a name wins.
        private static Dictionary<string, Type> TableTypes()
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();
            foreach (Type type in typeof(StaticDataVisitor).Assembly.GetTypes())
            {
                if ((type.Namespace == null || type.Namespace == "StaticData" || type.Namespace == "Protocols") && !types.ContainsKey(type.Name))
                {
                    types.Add(type.Name, type);
                }
            }
            return types;
        }

        /// <summary>
        /// A suffix already registered keeps its first loader.
        /// </summary>
        public void AddLoader(string suffix, StaticDataLoader loader)
        {
            if (!m_suffix2Loaders.ContainsKey(suffix))
            {
                m_suffix2Loaders.Add(suffix, loader);
            }
        }

        /// <summary>
        /// Base tables per record type, written by Load through AddStaticData; m_expandtables holds
        /// overrides keyed the same way and is written only by UpdateExpandData.
        /// </summary>
        Dictionary<Type, StaticDataStorage> m_tables = new Dictionary<Type, StaticDataStorage>();
        Dictionary<Type, StaticDataStorage> m_expandtables = new Dictionary<Type, StaticDataStorage>();
        Dictionary<string, StaticDataLoader> m_suffix2Loaders = new Dictionary<string, StaticDataLoader>();

        /// <summary>
        /// Merges into the storage for table.DataType; ids already loaded for that type keep their
        /// first record.
        /// </summary>
        private void AddStaticData(StaticDataStorage table)
        {
            StaticDataStorage storage = null;
            if (!m_tables.TryGetValue(table.DataType, out storage))
            {
                storage = new StaticDataStorage();
                storage.DataType = table.DataType;
                m_tables.Add(table.DataType, storage);
            }

            storage.Add(table);
        }

        private StaticDataStorage GetDatas(Type type)
        {
            StaticDataStorage table = null;
            m_tables.TryGetValue(type, out table);
            return table;
        }

        public int GetCount(Type type)
        {
            StaticDataStorage table = GetDatas(type);
            return table == null ? 0 : table.GetCount();
        }

        private StaticDataStorage GetExpandDatas(Type type)
        {
            StaticDataStorage table = null;
            m_expandtables.TryGetValue(type, out table);
            return table;
        }

        /// <summary>
        /// idx is a position in the base table; if the expand table holds a record with the id
        /// found at that position, that record is returned instead.
        /// </summary>
        public object GetDataByIndex(Type type, int idx)
        {
            StaticDataStorage table = GetDatas(type);
            object rs = null;
            if (table != null)
            {
                rs = table.GetDataByIndex(idx);
                if (rs != null)
                {
                    int id = table.GetIdByIndex(idx);
                    StaticDataStorage expandTable = GetExpandDatas(type);
                    if (expandTable != null)
                    {
                        object obj = expandTable.GetDataById(id);
                        if (obj != null)
                        {
                            rs = obj;
                        }
                    }
                }
            }

            return rs;
        }

        public T GetDataByIndex<T>(int idx)
        {
            Type type = typeof(T);
            return (T)GetDataByIndex(type, idx);
        }

        /// <summary>
        /// Expand records win; the base table is read only when the expand table lacks the type or
        /// the id.
        /// </summary>
        public object GetDataById(Type type, int id)
        {
            StaticDataStorage table = GetExpandDatas(type);
            object rs = null;
            if (table != null)
            {
                rs = table.GetDataById(id);
            }

            if (rs == null)
            {
                table = GetDatas(type);
                if (table != null)
                {
                    rs = table.GetDataById(id);
                }
            }

            return rs;
        }

        /// <summary>
        /// For a reference type T a missing id gives null.
        /// </summary>
        public T GetDataById<T>(int id)
        {
            Type type = typeof(T);
            return (T)GetDataById(type, id);
        }

        /// <summary>
        /// 加载静态表，按文件后缀选择加载器
        /// </summary>
        public bool Load(StaticDataTableInfo info)
        {
            // The suffix is the text after the last dot, so "RechargeStaticData.tsv" gives "tsv";
            // a name with no dot, or with no loader for its suffix, returns false.
            string[] S = info.tableName.Split('.');
            if (S.Length < 2)
            {
                return false;
            }

            string suffix = S[S.Length - 1];

            StaticDataLoader loader = null;
            if (!m_suffix2Loaders.TryGetValue(suffix, out loader))
            {
                return false;
            }

            StaticDataStorage storage = loader.Load(info);
            // A table with no records is not stored and counts as a failure.
            if (storage != null && storage.GetCount() > 0)
            {
                AddStaticData(storage);
                return true;
            }
            return false;

        }

        public bool Load(List<StaticDataTableInfo> infos)
        {
            bool result = true;
            foreach (var info in infos)
            {
                // Load(info) is on the left of the && so every table is tried even after a
                // failure; the result is true only if all of them loaded.
                result = Load(info) && result;
            }
            return result;
        }

        /// <summary>
        /// Registers every type before loading, then builds one info per type, all pointing at the
        /// same file. ProtoDataLoader reads that file once per type and keeps only the table keyed
        /// by that type's full name. tableName must end in ".bytes" to reach that loader.
        /// </summary>
        public bool LoadBytes(string tableName, string path, List<Type> types)
        {
            foreach (Type type in types)
            {
                DynamicTypeMap.Instance.AddType(type);
            }
            List<StaticDataTableInfo> tables = new List<StaticDataTableInfo>();
            foreach (Type type in types)
            {
                StaticDataTableInfo info = new StaticDataTableInfo();
                info.path = path;
                info.keyType = info.createType = type;
                info.tableName = tableName;
                tables.Add(info);
            }
            return Load(tables);
        }

        /// <summary>
        /// 更新扩展数据
        /// </summary>
        public int UpdateExpandData(Dictionary<string, Dictionary<int, object>> tables)
        {
            // Each key is resolved with Type.GetType and unresolved keys are skipped. Each record
            // replaces any expand record with the same id, and the returned count includes every
            // record applied. The storages created here get no DataType.
            int count = 0;
            foreach (var table in tables)
            {
                Type type = Type.GetType(table.Key);
                if (type != null)
                {
                    StaticDataStorage storage = null;
                    if (!m_expandtables.TryGetValue(type, out storage))
                    {
                        storage = new StaticDataStorage();
                        m_expandtables.Add(type, storage);
                    }

                    foreach(var kv in table.Value)
                    {
                        storage.Remove(kv.Key);
                        storage.Add(kv.Key, kv.Value);

                        count++;
                    }
                }
            }

            return count;
        }


        /// <summary>
        /// Yields the base records in base order, each replaced by an expand record with the same
        /// id, then the expand records whose id the base lacks. Example: base ids 1 and 2 with
        /// expand ids 2 and 3 yield base 1, expand 2, expand 3. A record that is not a T is yielded
        /// as null.
        /// </summary>
        public IEnumerable<T> GetDataEnumerator<T>() where T : class
        {
            StaticDataStorage storageExpand = GetExpandDatas(typeof(T));
            StaticDataStorage storage = GetDatas(typeof(T));

            if (storage != null)
            {
                var rs = storage.GetPairEnumerator();
                foreach (var e in rs)
                {
                    object data = e.Value;
                    if (storageExpand != null)
                    {
                        var tmpData = storageExpand.GetDataById(e.Key);
                        if (tmpData != null)
                        {
                            data = tmpData;
                        }
                    }
                    yield return data as T;
                }
            }

            if (storageExpand != null)
            {
                var rs = storageExpand.GetPairEnumerator();
                foreach (var e in rs)
                {
                    object data = e.Value;
                    if (storage != null)
                    {
                        var tmpData = storage.GetDataById(e.Key);
                        if (tmpData != null)
                        {
                            continue;
                        }
                    }
                    yield return data as T;
                }
            }
        }


    }
}
