/*
 * Protobuf contract giving one reach item type and the number reached so far.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class QuestReachItemInfoBody
    {
        [ProtoMember(1)]
        public ushort ItemType;
        [ProtoMember(2)]
        public int ReachedNum;
    }
}
