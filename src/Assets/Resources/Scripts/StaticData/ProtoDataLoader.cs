/*
 * Loads a .bytes static data file holding a serialized StaticDataMultiTableProto and turns the one
 * table named by the info's key type into a StaticDataStorage. The file's bytes go through
 * Deserialize, which flattens the proto into table key, then record id, then record. Load then
 * calls each record's OnInit before adding it. The key and record types are registered with
 * DynamicTypeMap first because the records sit in DynamicType members whose type names are
 * resolved through it.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace StaticData
{
    public class ProtoDataLoader : StaticDataLoader
    {
        public ProtoDataLoader(WriteLogDelegate logInfo, WriteLogDelegate logError, WriteLogDelegate logWarn)
        : base(logInfo, logError, logWarn)
        {

        }

        /// <summary>
        /// The result maps each table key as written in the file to its records by id; Load looks a
        /// table up by the key type's FullName.
        /// </summary>
        static public Dictionary<string, Dictionary<int, object>> Deserialize(byte[] buffer)
        {
            Dictionary<string, Dictionary<int, object>> dicRoot = new Dictionary<string, Dictionary<int, object>>();
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                StaticDataMultiTableProto mtp = new StaticDataMultiTableProto();
                DynamicTypeMap.Instance.Deserialize(ms, mtp, typeof(StaticDataMultiTableProto));
                
                foreach (var tableKey in mtp.tables)
                {
                    Dictionary<int, object> dicTable = null;
                    if(!dicRoot.TryGetValue(tableKey.Key, out dicTable))
                    {
                        dicTable = new Dictionary<int, object>();
                        dicRoot.Add(tableKey.Key, dicTable);
                    }

                    foreach (var data in tableKey.Value.datas)
                    {
                        dicTable[data.Key] = data.Value.obj;
                    }
                }
            }
            return dicRoot;
        }

        public override StaticDataStorage Load(StaticDataTableInfo info)
        {
            // Normalizes info.path and stores the resolved name back in info.fullFileName, which
            // the later log lines print.
            string filename = info.fullFileName = info.GetFullFileName();
            if (!File.Exists(filename))
            {
                WriteLogError("[ProtoDataLoader.Load] file does not exist: {0}", filename);
                return null;
            }
            StaticDataStorage storage = new StaticDataStorage();
            storage.DataType = info.keyType;
            // Both types must be known to DynamicTypeMap before deserializing, or the record type
            // names stored in the file raise NotSupportedException.
            DynamicTypeMap.Instance.AddType(info.keyType);
            DynamicTypeMap.Instance.AddType(info.createType);
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            BinaryReader binaryReader = new BinaryReader(fs);
            byte[] buffer = binaryReader.ReadBytes(((int)fs.Length));
            // An empty file skips parsing and yields an empty storage, which
            // StaticDataVisitor.Load counts as a failed load.
            if (buffer != null && buffer.Length > 0)
            {
                try
                {
                    Dictionary<string, Dictionary<int, object>> dic = Deserialize(buffer);

                    Dictionary<int, object> table = null;
                    // Only the table keyed by keyType.FullName is taken and other tables in the
                    // same file are ignored, which is why LoadBytes reads one file once per type.
                    if (dic.TryGetValue(info.keyType.FullName, out table))
                    {
                        foreach (var pair in table)
                        {
                            var method = info.createType.GetMethod("OnInit");
                            if (method != null)
                            {
                                method.Invoke(pair.Value, new object[0]);
                            }

                            storage.Add(pair.Key, pair.Value);
                        }
                    }
                }
                catch (ProtoException e)
                {
                    WriteLogError("[ProtoDataLoader.Load] file:{0} ProtoException:{1}", info.fullFileName, e.Message);
                }

            }

            binaryReader.Close();
            fs.Close();

            int count = storage.GetCount();
            if (count > 0)
            {
                WriteLogInfo("Load {0} {1} records from file {2}", count, info.createType.Name, info.fullFileName);
            }
            return storage;
        }
    }
}
