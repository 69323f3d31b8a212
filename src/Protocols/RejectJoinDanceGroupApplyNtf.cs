/*
 * Protobuf message body carrying only the dance group id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RejectJoinDanceGroupApplyNtf : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
