/*
 * Protobuf contracts for the .bytes file layout: tables by name, each mapping a record id to a
 * pack whose obj holds the record, with its type name written through DynamicTypeMap.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace StaticData
{
    [ProtoContract]
    public class StaticDataPack
    {
        [ProtoMember(1, DynamicType = true)]
        public object obj;
    }


    [ProtoContract]
    public class StaticDataTableProto
    {
        [ProtoMember(1)]
        public Dictionary<int, StaticDataPack> datas;
    }


    [ProtoContract]
    public class StaticDataMultiTableProto
    {
        [ProtoMember(1)]
        public Dictionary<string, StaticDataTableProto> tables;
    }

}
