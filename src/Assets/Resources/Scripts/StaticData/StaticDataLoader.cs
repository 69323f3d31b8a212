/*
 * Base loader for static data tables: it holds three optional log callbacks and builds record
 * objects by reflection from rows of field name to text. A subclass supplies the rows by
 * overriding LoadStringTable, which here returns null, so the base Load yields null;
 * ProtoDataLoader instead overrides Load itself. Load(info) builds one StaticDataStorage from one
 * table, and Load(list) merges several tables into one storage per key type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace StaticData
{
    public class StaticDataLoader
    {
        public StaticDataLoader(WriteLogDelegate logInfo, WriteLogDelegate logError, WriteLogDelegate logWarn)
        {
            LogInfo = logInfo;
            LogError = logError;
            LogWarn = logWarn;
        }
        protected WriteLogDelegate LogInfo { get; set; }
        protected WriteLogDelegate LogError { get; set; }
        protected WriteLogDelegate LogWarn { get; set; }
        /// <summary>
        /// Each write method skips logging when its callback is null, so a loader may be built with
        /// null delegates.
        /// </summary>
        protected void WriteLogInfo(string format, params object[] args)
        {
            if (LogInfo != null) LogInfo(format, args);
        }
        protected void WriteLogError(string format, params object[] args)
        {
            if (LogError != null) LogError(format, args);
        }
        protected void WriteLogWarn(string format, params object[] args)
        {
            if (LogWarn != null) LogWarn(format, args);
        }


        /// <summary>
        /// Overrides return a map from record id to an index into listData, where each element maps
        /// a field name to its cell text; null or an empty map means there is no table to load.
        /// </summary>
        protected virtual Dictionary<int, int> LoadStringTable(StaticDataTableInfo info, out List<Dictionary<string, string>> listData)
        {
            listData = null;
            return null;
        }
        /// <summary>
        /// Needs a public parameterless constructor, fills matching public fields from the strings,
        /// then calls a public OnInit if the type has one. Returns null when there is no such
        /// constructor, when any named field is writable, an array or a generic type, or when no
        /// name matches a field at all. Names with no matching field are ignored.
        /// </summary>
        protected object CreateRecordObject(Type type, int id, Dictionary<string, string> fieldName2fieldValue)
        {
            object obj = null;
            Type[] parameters = new Type[] { };
            var ctor = type.GetConstructor(parameters);
            if (ctor != null)//默认构造函数
            {
                object[] ctorParameters = new object[] { };
                obj = ctor.Invoke(ctorParameters);
                if (obj != null)
                {
                    Dictionary<FieldInfo, string> name2value = new Dictionary<FieldInfo, string>();
                    foreach (var pair in fieldName2fieldValue)
                    {
                        var field = type.GetField(pair.Key);
                        if (field != null)
                        {
                            if (!field.IsInitOnly)//只读字段
                            {
                                return null;
                            }
                            if (field.FieldType.IsArray || field.FieldType.IsGenericType)//数组和泛型类型
                            {
                                return null;
                            }
                            name2value.Add(field, pair.Value);
                        }
                    }

                    if (name2value.Count == 0)
                    {
                        return null;
                    }

                    
                    foreach (var pair in name2value)
                    {
                        object val = null;
                        // A null value gives DateTime.MaxValue for a DateTime field and leaves a
                        // field of any other type at its default.
                        if (pair.Value == null)
                        {
                            if (pair.Key.FieldType == typeof(DateTime))
                            {
                                val = DateTime.MaxValue;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        // Bool cells accept "1" and "0" directly; any other text, such as "True",
                        // falls through to Convert.ChangeType.
                        if (pair.Key.FieldType == typeof(bool))
                        {
                            if (pair.Value == "1")
                            {
                                val = true;
                            }
                            else if (pair.Value == "0")
                            {
                                val = false;
                            }
                        }

                        if (val == null)
                        {
                            try
                            {
                                // A value that fails to convert, for example "abc" for an int
                                // field, is logged with the record id and only that field is
                                // skipped; the rest of the record still loads.
                                val = Convert.ChangeType(pair.Value, pair.Key.FieldType);
                            }
                            catch (Exception ex)
                            {
                                WriteLogError("Exception : type = {0}, id = {1}, error = {2}, can not convert value {3} to {4}", type.ToString(), id, ex.Message, pair.Value, pair.Key.ToString());
                                continue;
                            }
                        }

                        if (val != null)
                        {
                            pair.Key.SetValue(obj, val);
                        }
                    }
                }
            }

            if (obj == null)
            {
                return null;
            }

            var oninitMethod = type.GetMethod("OnInit");
            if (oninitMethod != null)
            {
                oninitMethod.Invoke(obj, new object[] { });
            }

            return obj;
        }

        /// <summary>
        /// Each id from LoadStringTable becomes one record; rows that CreateRecordObject rejects
        /// are dropped without a log, and logRecordObject dumps each added record to the info log.
        /// </summary>
        public virtual StaticDataStorage Load(StaticDataTableInfo info)
        {
            List<Dictionary<string, string>> listData;
            Dictionary<int, int> id2listIndex = LoadStringTable(info, out listData);
            if (id2listIndex == null || id2listIndex.Count == 0)
            {
                return null;
            }
            StaticDataStorage storage = new StaticDataStorage();
            storage.DataType = info.keyType;
            foreach (var pair in id2listIndex)
            {
                object obj = CreateRecordObject(info.createType, pair.Key, listData[pair.Value]);
                if (obj != null)
                {
                    if (storage.Add(pair.Key, obj))
                    {
                        if (info.logRecordObject)
                        {
                            WriteLogInfo(ObjectDumper.Dump(obj, true));
                        }
                    }
                }
            }

            int count = storage.GetCount();
            if (count > 0)
            {
                WriteLogInfo("Load {0} {1} records from file {2}", count, info.createType.Name, info.fullFileName);
            }
            return storage;
        }

        /// <summary>
        /// Tables that return null are skipped; the rest merge by keyType, so several files for one
        /// type end in one storage, and an id already present keeps its first record.
        /// </summary>
        public virtual Dictionary<Type, StaticDataStorage> Load(List<StaticDataTableInfo> tables)
        {
            Dictionary<Type, StaticDataStorage> tables2storage = new Dictionary<Type, StaticDataStorage>();
            foreach (StaticDataTableInfo info in tables)
            {
                StaticDataStorage storage = Load(info);
                if (storage != null)
                {
                    StaticDataStorage tmpStorage = null;
                    if (!tables2storage.TryGetValue(info.keyType, out tmpStorage))
                    {
                        tmpStorage = new StaticDataStorage();
                        tmpStorage.DataType = info.keyType;
                        tables2storage.Add(info.keyType, tmpStorage);
                    }
                    tmpStorage.Add(storage);
                }
            }
            return tables2storage;
        }
    }
}
