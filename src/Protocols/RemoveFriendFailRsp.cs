using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveFriendFailRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID error;
    }
}
