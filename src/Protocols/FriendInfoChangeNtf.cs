/*
 * Protobuf notification carrying one FriendInfo, which is null when omitted.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FriendInfoChangeNtf : ProtoBody
    {
        [ProtoMember(1)]
        public FriendInfo info;
    }
}
