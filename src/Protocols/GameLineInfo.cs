/*
 * Protobuf-serializable game line description: an integer Id, a Name and an EGameLineState.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GameLineInfo
    {
        [ProtoMember(1)]
        public int Id;

        [ProtoMember(2)]
        public string Name;

        [ProtoMember(3)]
        public EGameLineState State;
    }
}
