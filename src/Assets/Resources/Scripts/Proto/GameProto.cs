/*
 * Keeps a process-wide two-way map between registered types and their full names, and uses it to
 * name the concrete types behind protobuf-net members marked DynamicType, such as
 * StaticDataPack.obj. Serialize and Deserialize each build a fresh RuntimeTypeModel and hook
 * ProtoDynamicTypeFormatting into it. So every type that can appear in a stream must be passed to
 * AddType before that stream is read or written.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.IO;

namespace StaticData
{
    public class DynamicTypeMap
    {
        private static DynamicTypeMap m_instance = null;
        public static DynamicTypeMap Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new DynamicTypeMap();
                }

                return m_instance;
            }
        }

        private DynamicTypeMap() { }

        private Dictionary<string, Type> m_dictTypeName2Type = new Dictionary<string, Type>();
        private Dictionary<Type, string> m_dictType2TypeName = new Dictionary<Type, string>();

        /// <summary>
        /// Registers the type under its FullName in both directions; calling it again for a type
        /// already present leaves both maps unchanged.
        /// </summary>
        public void AddType(Type type)
        {
            if (!m_dictTypeName2Type.ContainsKey(type.FullName))
            {
                m_dictTypeName2Type.Add(type.FullName, type);
            }
            if (!m_dictType2TypeName.ContainsKey(type))
            {
                m_dictType2TypeName.Add(type, type.FullName);
            }
        }

        /// <summary>
        /// protobuf-net calls this with Type set when writing, to get a name, and with only
        /// FormattedName set when reading, to get a type back; a type or name never given to
        /// AddType raises NotSupportedException.
        /// </summary>
        void ProtoDynamicTypeFormatting(object sender, TypeFormatEventArgs args)
        {
            if (args.Type != null)
            {
                string formattedName = null;
                if (!m_dictType2TypeName.TryGetValue(args.Type, out formattedName))
                {
                    throw new NotSupportedException(args.Type.Name);
                }
                args.FormattedName = formattedName;
            }
            else
            {
                Type tr = null;
                if (!m_dictTypeName2Type.TryGetValue(args.FormattedName, out tr))
                {
                    throw new NotSupportedException(args.FormattedName);
                }
                args.Type = tr;
            }
        }

        public void Serialize(Stream dest, object value)
        {
            RuntimeTypeModel model = TypeModel.Create();
            model.DynamicTypeFormatting += ProtoDynamicTypeFormatting;
            model.Serialize(dest, value);
        }

        public object Deserialize(Stream source, object value, Type type)
        {
            RuntimeTypeModel model = TypeModel.Create();model.DynamicTypeFormatting += ProtoDynamicTypeFormatting;
            return model.Deserialize(source, value, type);
        }
    }
}
