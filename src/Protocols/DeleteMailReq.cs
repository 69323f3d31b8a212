/*
 * Protobuf request listing mail item ids; the array arrives null when no ids are sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DeleteMailReq : ProtoBody
    {
        [ProtoMember(1)]
        public long[] mailItemIds;
    }
}
