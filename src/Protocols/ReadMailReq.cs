/*
 * Protobuf message body carrying only the long id of a mail item.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReadMailReq : ProtoBody
    {
        [ProtoMember(1)]
        public long mailItemId;
    }
}
