using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ApplyAddFriendFailRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID error;
    }
}
