/*
 * Four protobuf record contracts of one shape, an Id as member 1 and a Name as member 2, kept in
 * readonly public fields that the loaders fill at load time.
 */
using ProtoBuf;

namespace StaticData
{
    [ProtoContract]
    public class FamilyName
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Name;
    }
    [ProtoContract]
    public class MaleName
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Name;
    }
    [ProtoContract]
    public class FemaleName
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Name;
    }
    [ProtoContract]
    public class SymbolName
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Name;
    }
}
