/*
 * Reply pairing an error code (field 1) with a FriendInfo record (field 2).
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AddBlackRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public FriendInfo info;
    }
}
