/*
 * Failure reply whose whole payload is one error code in protobuf field 1.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ApplyAddFriendFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }
}
