/*
 * Protobuf message body carrying only the id of the buff to remove.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRemoveBuffNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int buffId;
    }
}
